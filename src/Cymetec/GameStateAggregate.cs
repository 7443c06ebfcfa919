namespace Cymetec
{
	/// <summary>
	/// Its public fields are appended to the lists of the same name and type in
	/// PersistedGameState (LocalPlay.ProgressGame).
	/// </summary>
	public class GameStateAggregate
	{
		// TODO(skeleton)
	}
}
