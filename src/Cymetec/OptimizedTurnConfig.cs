namespace Cymetec
{
	using System.Collections.Generic;
	
	/// <summary>
	/// The compact turn config. Its PersistedGameState and each player's PersistedPlayerState are
	/// what LocalPlay merges a turn's results into.
	/// </summary>
	public class OptimizedTurnConfig : Bridge.TurnConfig
	{
		public List<OptimizedPlayer> Players = new List<OptimizedPlayer>();
		public object PersistedGameState;
		
		public OptimizedTurnConfig()
		{
		}
		
		public OptimizedTurnConfig(OptimizedTurnConfig config) : base(config)
		{
			// TODO(skeleton)
		}
		
		public override List<Player> GetPlayers()
		{
			return new List<Player>(); // TODO(skeleton)
		}
	}
}
