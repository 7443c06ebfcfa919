using System;

/// <summary>
/// Replays a golfer's recorded holes: a whole hole, or a single shot on restore.
/// </summary>
public class TurnReplayer
{
    public event Action onReplayStarted;

    public static bool IsFullReplayRunning()
    {
        return false; // TODO(skeleton)
    }

    public static bool IsReplayingSingleShot()
    {
        return false; // TODO(skeleton)
    }

    public static bool IsAnyReplayRunning()
    {
        return false; // TODO(skeleton)
    }

    public GolfHole GetReplayingHole()
    {
        return null; // TODO(skeleton)
    }

    public GolfHole GetLastHole()
    {
        return null; // TODO(skeleton)
    }

    public void SetReplayingHole(GolfHole hole)
    {
        // TODO(skeleton)
    }

    public void AddHistory(GolfHole hole)
    {
        // TODO(skeleton)
    }

    public void CancelSingleShotReplay()
    {
        // TODO(skeleton)
    }

    public void StartReplaySingleShot(GolfHole hole, GolfShot shot, string hudMenuName, UIMenuManager.TransitionType transitionType)
    {
        // TODO(skeleton)
    }
}
