using System;

/// <summary>
/// Where the player places the ball before the first shot of a hole.
/// </summary>
public class BallPlacement
{
    public static event Action onPlacementReset;

    public static void ResetPlacement()
    {
        // TODO(skeleton)
    }

    public static bool IsBallPlaced()
    {
        return false; // TODO(skeleton)
    }
}
