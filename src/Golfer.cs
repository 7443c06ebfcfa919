using UnityEngine;
using System;

/// <summary>
/// One player's golfer: its ball, swing input, shot recorder and replayer. The active golfer is
/// the one taking shots; its ball is the one in play.
/// </summary>
public class Golfer : MonoBehaviour
{
    public static event Action onSwingReady;
    public static event Action onSwingTaken;
    public static event Action onShotFinished;
    public static event Action<Golfer> onActiveGolferChangedEvent;

    public Ball ball;
    public GolfSwingInput golfSwingInput;
    public TurnRecorder turnRecorder;
    public TurnReplayer turnReplayer;
    public GolferColourScheme colourScheme = new GolferColourScheme();
    public Renderer avatarRenderer;
    public GameObject scoreBillboardPrefab;

    private static Golfer currentGolfer;

    private GolfPlayer golfPlayer;
    private bool shotInProgress = false;

    public static Golfer GetCurrentGolfer()
    {
        return currentGolfer;
    }

    public Ball Ball
    {
        get { return ball; }
    }

    public GolfPlayer GolfPlayer
    {
        get { return golfPlayer; }
    }

    public GolfSwingInput GolfSwingInput
    {
        get { return golfSwingInput; }
    }

    /// <summary>
    /// Binds the golfer to its player in a new or restored turn, and its ball to it. The ball is
    /// put away until the golfer is active.
    /// </summary>
    public void Initialise(GolfPlayer golfPlayer, GolfTurnState state)
    {
        this.golfPlayer = golfPlayer;
        shotInProgress = false;

        turnRecorder.Initialise(golfPlayer, state);
        turnReplayer.Initialise();

        ball.golfer = this;
        ball.TurnRecorder = turnRecorder;
        ball.ResetBall();
        SetAvatar(null);
    }

    public void Activate()
    {
        Activate(Club.PowerClub.None);
    }

    /// <summary>
    /// Makes this the current golfer, in place of any other, with its ball taken back to be
    /// placed again and its swing input ready, the next shot with the given club.
    /// </summary>
    public void Activate(Club.PowerClub powerClub)
    {
        if (currentGolfer != null && currentGolfer != this)
        {
            currentGolfer.Deactivate();
        }
        currentGolfer = this;
        shotInProgress = false;

        ball.ResetBall();
        golfSwingInput.Activate(this, powerClub);

        if (onActiveGolferChangedEvent != null)
        {
            onActiveGolferChangedEvent(this);
        }
    }

    /// <summary>
    /// Takes the golfer out of play: its ball is put away and the swing input no longer takes
    /// shots for it.
    /// </summary>
    public void Deactivate()
    {
        if (currentGolfer == this)
        {
            currentGolfer = null;
            golfSwingInput.Disable();
        }
        shotInProgress = false;

        ball.ResetBall();
    }

    public void ShotTaken()
    {
        shotInProgress = true;

        if (onSwingTaken != null)
        {
            onSwingTaken();
        }
    }

    /// <summary>
    /// The shot is over when the ball stops or drops into the hole, whichever comes first;
    /// unless it dropped, the next swing may begin.
    /// </summary>
    public void ShotFinished()
    {
        if (!shotInProgress)
        {
            return;
        }
        shotInProgress = false;

        if (onShotFinished != null)
        {
            onShotFinished();
        }

        if (!ball.IsBallSunk())
        {
            if (currentGolfer == this)
            {
                golfSwingInput.ResetGolfInput();
            }

            if (onSwingReady != null)
            {
                onSwingReady();
            }
        }
    }

    public void SetAvatar(Texture2D texture)
    {
        if (avatarRenderer != null)
        {
            avatarRenderer.material.mainTexture = texture;
        }
    }

    public void StartReplay(string hudMenuName, GolfHole hole)
    {
        turnReplayer.StartReplay(hudMenuName, hole);
    }

    public int GetMulliganCountOnCourse()
    {
        return GolfFlowController.GetGameState().GetMulliganCountOnCourse(golfPlayer);
    }

    public int GetMulliganCountOnCurrentHole()
    {
        return turnRecorder.GetMullganCountOnCurrentHole();
    }
}
