using Xunit;

public class BootTests
{
	[Fact]
	public void StartSceneBootsAndTellsTheHostItIsReady()
	{
		Game.Reset();
		Assert.Contains(Game.BootMessages, (string m) => m.Contains("\"Message\":" + (int)Cymetec.BridgeMessage.CommandClientReady + ","));
	}
}
