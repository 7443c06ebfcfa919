namespace Cymetec
{
	/// <summary>
	/// The compact turn results: what to copy into and append to the persisted game and player
	/// states.
	/// </summary>
	public class OptimizedTurnResults : Bridge.TurnResults
	{
		public UpdateGameStateData UpdateGameState;
		public UpdatePlayerStateData UpdatePlayerState;
		
		public OptimizedTurnResults()
		{
		}
	}
}
