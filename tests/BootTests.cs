using Xunit;

public class BootTests
{
	[Fact]
	public void StartSceneBootsAndTellsTheHostItIsReady()
	{
		Game.Reset();
		Assert.Contains(Game.BootMessages, (string m) => m.Contains("\"Message\":" + (int)Cymetec.BridgeMessage.CommandClientReady + ","));
		// The launcher is the one menu on screen: the others are hidden, their buttons out of reach.
		foreach (string menu in StartScene.MenuNames)
		{
			Assert.Equal(menu == "TestLaunchScreen", UIMenuManager.GetInstance().GetMenu(menu).gameObject.activeSelf);
		}
	}
}
