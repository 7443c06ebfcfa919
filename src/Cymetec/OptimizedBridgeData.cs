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
			// TODO(skeleton)
		}
	}
}
