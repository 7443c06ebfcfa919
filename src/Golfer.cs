using UnityEngine;
using System;

/// <summary>
/// One player's golfer: its ball, swing input, shot recorder and replayer. The active golfer is
/// the one taking shots.
/// </summary>
public class Golfer : MonoBehaviour
{
    public static event Action onSwingReady;
    public static event Action onSwingTaken;
    public static event Action onShotFinished;
    public static event Action<Golfer> onActiveGolferChangedEvent;

    public TurnRecorder turnRecorder;
    public TurnReplayer turnReplayer;
    public GolferColourScheme colourScheme;

    public static Golfer GetCurrentGolfer()
    {
        return null; // TODO(skeleton)
    }

    public Ball Ball
    {
        get { return null; } // TODO(skeleton)
    }

    public GolfPlayer GolfPlayer
    {
        get { return null; } // TODO(skeleton)
    }

    public GolfSwingInput GolfSwingInput
    {
        get { return null; } // TODO(skeleton)
    }

    public void Initialise(GolfPlayer golfPlayer, GolfTurnState state)
    {
        // TODO(skeleton)
    }

    public void Activate()
    {
        // TODO(skeleton)
    }

    public void Activate(Club.PowerClub powerClub)
    {
        // TODO(skeleton)
    }

    public void Deactivate()
    {
        // TODO(skeleton)
    }

    public void ShotTaken()
    {
        // TODO(skeleton)
    }

    public void ShotFinished()
    {
        // TODO(skeleton)
    }

    public void SetAvatar(Texture2D texture)
    {
        // TODO(skeleton)
    }

    public void StartReplay(string hudMenuName, GolfHole hole)
    {
        // TODO(skeleton)
    }

    public int GetMulliganCountOnCourse()
    {
        return 0; // TODO(skeleton)
    }

    public int GetMulliganCountOnCurrentHole()
    {
        return 0; // TODO(skeleton)
    }
}
