using System.Collections.Generic;
using Cymetec;

/// <summary>
/// The game's turn results: the holes completed this turn and their scores. On the wire the
/// completed holes are what OptimizedTurnResults appends to the player's scorecard.
/// </summary>
public class GolfTurnResults : Bridge.TurnResults
{
    public List<GolfHole> CompletedHoles = new List<GolfHole>();

    public GolfTurnResults()
    {
    }

    public GolfTurnResults(OptimizedTurnResults results) : base(results)
    {
        if (results.UpdatePlayerState != null && results.UpdatePlayerState.Aggregate != null && results.UpdatePlayerState.Aggregate.PlayedHoles != null)
        {
            CompletedHoles = results.UpdatePlayerState.Aggregate.PlayedHoles;
        }
    }

    public int NumHolesCompleted
    {
        get { return CompletedHoles.Count; }
    }

    /// <summary>
    /// Takes the state's finished holes, in order, with their scores; a hole still being played
    /// stays out.
    /// </summary>
    public void SetFrom(GolfTurnState state)
    {
        CompletedHoles = new List<GolfHole>();
        Scores = new List<int>();
        for (int i = 0; i < state.InProgressHoles.Count; i++)
        {
            if (state.InProgressHoles[i].holeCompleted)
            {
                CompletedHoles.Add(state.InProgressHoles[i]);
                Scores.Add(state.InProgressHoles[i].totalScore);
            }
        }
    }
}
