namespace Cymetec
{
	/// <summary>
	/// Its public fields are copied over the fields of the same name and type in the current
	/// player's PersistedPlayerState (LocalPlay.ProgressGame). The game replaces nothing there: a
	/// scorecard only grows.
	/// </summary>
	public class PlayerStateCopy
	{
	}
}
