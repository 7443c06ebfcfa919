namespace Cymetec
{
	/// <summary>
	/// The player-state part of OptimizedTurnResults: fields to copy and lists to append.
	/// </summary>
	public class UpdatePlayerStateData
	{
		public PlayerStateCopy Copy = new PlayerStateCopy();
		public PlayerStateAggregate Aggregate = new PlayerStateAggregate();
	}
}
