namespace Cymetec
{
	/// <summary>
	/// Its public fields are copied over the fields of the same name and type in the current
	/// player's PersistedPlayerState (LocalPlay.ProgressGame).
	/// </summary>
	public class PlayerStateCopy
	{
		// TODO(skeleton)
	}
}
