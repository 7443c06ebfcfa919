namespace Cymetec
{
	/// <summary>
	/// The game-state part of OptimizedTurnResults: fields to copy and lists to append.
	/// </summary>
	public class UpdateGameStateData
	{
		public GameStateCopy Copy = new GameStateCopy();
		public GameStateAggregate Aggregate = new GameStateAggregate();
	}
}
