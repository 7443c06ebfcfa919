using Cymetec;

/// <summary>
/// The bridge message in the game's own (unoptimized) form.
/// </summary>
public class GolfBridgeData : Bridge.Data<GolfTurnConfig, GolfTurnState, GolfTurnResults>
{
    public GolfBridgeData()
    {
        // TODO(skeleton)
    }

    public GolfBridgeData(OptimizedBridgeData optimizedData)
    {
        // TODO(skeleton)
    }
}
