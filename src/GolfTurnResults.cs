using System.Collections.Generic;
using Cymetec;

/// <summary>
/// The game's turn results: the holes completed this turn.
/// </summary>
public class GolfTurnResults : Bridge.TurnResults
{
    public List<GolfHole> CompletedHoles = new List<GolfHole>();

    public GolfTurnResults()
    {
    }

    public int NumHolesCompleted
    {
        get { return 0; } // TODO(skeleton)
    }

    public void SetFrom(GolfTurnState state)
    {
        // TODO(skeleton)
    }
}
