namespace Cymetec
{
	using System.Collections.Generic;
	
	/// <summary>
	/// Its public fields are appended to the lists of the same name and type in the current
	/// player's PersistedPlayerState (LocalPlay.ProgressGame): the holes completed this turn.
	/// </summary>
	public class PlayerStateAggregate
	{
		public List<GolfHole> PlayedHoles = new List<GolfHole>();
	}
}
