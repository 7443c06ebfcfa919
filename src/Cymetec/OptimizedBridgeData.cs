namespace Cymetec
{
	/// <summary>
	/// The bridge message in the compact form exchanged with the host. The state travels as the
	/// game's own GolfTurnState.
	/// </summary>
	public class OptimizedBridgeData : Bridge.Data<OptimizedTurnConfig, GolfTurnState, OptimizedTurnResults>
	{
		public OptimizedBridgeData()
		{
		}
		
		public OptimizedBridgeData(GolfBridgeData unOptimizedData)
		{
			this.Message = unOptimizedData.Message;
			this.MessageName = unOptimizedData.MessageName;
			if (unOptimizedData.Config != null)
			{
				this.Config = new OptimizedTurnConfig(unOptimizedData.Config);
			}
			this.State = unOptimizedData.State;
			if (unOptimizedData.Results != null)
			{
				this.Results = new OptimizedTurnResults(unOptimizedData.Results, unOptimizedData.Config);
			}
		}
	}
}
