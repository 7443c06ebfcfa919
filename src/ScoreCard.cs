using System.Collections.Generic;

/// <summary>
/// A player's played holes (type of GolfPlayer.ScoreCard).
/// </summary>
public class ScoreCard
{
    public List<GolfHole> PlayedHoles = new List<GolfHole>();

    public int CountPoints()
    {
        return 0; // TODO(skeleton)
    }

    public int CountStrokes()
    {
        return 0; // TODO(skeleton)
    }
}
