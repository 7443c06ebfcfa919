namespace Cymetec
{
	/// <summary>
	/// Its public fields are appended to the lists of the same name and type in the current
	/// player's PersistedPlayerState (LocalPlay.ProgressGame).
	/// </summary>
	public class PlayerStateAggregate
	{
		// TODO(skeleton)
	}
}
