namespace Cymetec
{
	using System.Collections.Generic;
	
	/// <summary>
	/// The compact turn config. Its PersistedGameState and each player's PersistedPlayerState are
	/// what LocalPlay merges a turn's results into: the game's PersistedGameState and ScoreCard
	/// when the game packed the config, untyped dictionaries when it was read from JSON.
	/// </summary>
	public class OptimizedTurnConfig : Bridge.TurnConfig
	{
		public List<OptimizedPlayer> Players = new List<OptimizedPlayer>();
		public object PersistedGameState;
		
		public OptimizedTurnConfig()
		{
		}
		
		/// <summary>
		/// Shallow copy, as the base: the players and persisted state are the source's objects in
		/// a new list.
		/// </summary>
		public OptimizedTurnConfig(OptimizedTurnConfig config) : base(config)
		{
			this.Players = new List<OptimizedPlayer>(config.Players);
			this.PersistedGameState = config.PersistedGameState;
		}
		
		/// <summary>
		/// Every seat, in order; each player's scorecard is copied so merging into it leaves the
		/// game's own as it was.
		/// </summary>
		public OptimizedTurnConfig(GolfTurnConfig config) : base(config)
		{
			this.PersistedGameState = new global::PersistedGameState(config);
			for (int i = 0; i < config.AllPlayers.Count; i++)
			{
				this.Players.Add(new OptimizedPlayer(config.AllPlayers[i]));
			}
		}
		
		/// <summary>
		/// The config's own player objects, so changes to them reach the config.
		/// </summary>
		public override List<Player> GetPlayers()
		{
			return new List<Player>(Players);
		}
	}
}
