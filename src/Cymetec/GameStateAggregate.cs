namespace Cymetec
{
	/// <summary>
	/// Its public fields are appended to the lists of the same name and type in
	/// PersistedGameState (LocalPlay.ProgressGame). The game appends nothing there: a turn's
	/// holes go to the player's state.
	/// </summary>
	public class GameStateAggregate
	{
	}
}
