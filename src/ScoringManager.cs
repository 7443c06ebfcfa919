using UnityEngine;

/// <summary>
/// Works out a hole's score and shows it when the hole ends.
/// </summary>
public static class ScoringManager
{
    public static int GetScoreForHole(GolfHole hole, bool holeFinished)
    {
        return 0; // TODO(skeleton)
    }

    public static void ShowHoleEndScore(Golfer golfer, GolfHole hole, Vector3 position)
    {
        // TODO(skeleton)
    }
}
