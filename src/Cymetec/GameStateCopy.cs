namespace Cymetec
{
	/// <summary>
	/// Its public fields are copied over the fields of the same name and type in
	/// PersistedGameState (LocalPlay.ProgressGame).
	/// </summary>
	public class GameStateCopy
	{
		// TODO(skeleton)
	}
}
