namespace Cymetec
{
	/// <summary>
	/// A player of the compact turn config, with the state persisted for that player.
	/// </summary>
	public class OptimizedPlayer : Player
	{
		public object PersistedPlayerState;
		
		public OptimizedPlayer()
		{
		}
		
		public OptimizedPlayer(GolfPlayer player) : base(player)
		{
			PersistedPlayerState = new ScoreCard(player.ScoreCard);
		}
	}
}
