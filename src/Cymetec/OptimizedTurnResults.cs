namespace Cymetec
{
	/// <summary>
	/// The compact turn results: what to copy into and append to the persisted game and player
	/// states.
	/// </summary>
	public class OptimizedTurnResults : Bridge.TurnResults
	{
		public UpdateGameStateData UpdateGameState = new UpdateGameStateData();
		public UpdatePlayerStateData UpdatePlayerState = new UpdatePlayerStateData();
		
		public OptimizedTurnResults()
		{
		}
		
		/// <summary>
		/// The course comes from the config, so the game's choice of course is kept; the completed
		/// holes go onto the current player's scorecard (the Scores travel in the base results).
		/// </summary>
		public OptimizedTurnResults(GolfTurnResults results, GolfTurnConfig config) : base(results)
		{
			if (config != null)
			{
				UpdateGameState.Copy.CourseID = config.CourseID;
				UpdateGameState.Copy.CourseHoles = config.CourseHoles;
				UpdateGameState.Copy.GameCreatingAppVersion = config.GameCreatingAppVersion;
			}
			UpdatePlayerState.Aggregate.PlayedHoles = results.CompletedHoles;
		}
	}
}
