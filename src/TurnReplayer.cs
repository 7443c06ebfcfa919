using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Replays a golfer's recorded holes by hitting its ball again as each shot hit it: a whole hole
/// (the last one played, or one from the scorecard), or on restore the single shot that was
/// under way. While a full replay runs, scoring, pickups and power ball counting are left alone
/// (IsFullReplayRunning); a single-shot replay plays on as live play once the ball stops.
/// </summary>
public class TurnReplayer : MonoBehaviour
{
    public event Action onReplayStarted;

    public Golfer golfer;
    /// <summary>
    /// Seconds before each replayed shot, and after the last one before the game goes on.
    /// </summary>
    public float shotInterval = 1.0f;

    private static bool fullReplayRunning = false;
    private static bool singleShotReplaying = false;

    private GolfHole replayingHole;
    private List<GolfHole> history = new List<GolfHole>();
    private Coroutine replayCoroutine;

    public static bool IsFullReplayRunning()
    {
        return fullReplayRunning;
    }

    public static bool IsReplayingSingleShot()
    {
        return singleShotReplaying;
    }

    public static bool IsAnyReplayRunning()
    {
        return fullReplayRunning || singleShotReplaying;
    }

    /// <summary>
    /// Each new or restored turn starts with no holes played in it yet and no replay running.
    /// </summary>
    public void Initialise()
    {
        StopReplay();
        history.Clear();
        replayingHole = null;
    }

    public GolfHole GetReplayingHole()
    {
        return replayingHole;
    }

    public void SetReplayingHole(GolfHole hole)
    {
        replayingHole = hole;
    }

    /// <summary>
    /// The golfer's last hole played in this game, or, with none played here yet, the last
    /// hole of its player that the turn holds.
    /// </summary>
    public GolfHole GetLastHole()
    {
        if (history.Count > 0)
        {
            return history[history.Count - 1];
        }

        List<GolfHole> holes = GolfFlowController.GetGameState().GetAllGolfHolesOfPlayer(golfer.GolfPlayer);
        return holes.Count > 0 ? holes[holes.Count - 1] : null;
    }

    public void AddHistory(GolfHole hole)
    {
        history.Add(hole);
    }

    public void StartReplay(string hudMenuName, GolfHole hole)
    {
        StopReplay();
        replayingHole = hole;
        fullReplayRunning = true;
        replayCoroutine = StartCoroutine(ReplayHole(hole));

        if (onReplayStarted != null)
        {
            onReplayStarted();
        }

        UIMenuManager.GetInstance().TransitionToMenu(hudMenuName, UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push);
    }

    public void StartReplaySingleShot(GolfHole hole, GolfShot shot, string hudMenuName, UIMenuManager.TransitionType transitionType)
    {
        StopReplay();
        singleShotReplaying = true;
        replayCoroutine = StartCoroutine(ReplaySingleShot(shot, hudMenuName, transitionType));
    }

    public void CancelSingleShotReplay()
    {
        if (singleShotReplaying)
        {
            StopReplay();
        }
    }

    void StopReplay()
    {
        if (replayCoroutine != null)
        {
            StopCoroutine(replayCoroutine);
            replayCoroutine = null;
        }
        fullReplayRunning = false;
        singleShotReplaying = false;
    }

    void OnDisable()
    {
        StopReplay();
    }

    /// <summary>
    /// Every shot that counts is played again from where it was taken; the replay stops early if
    /// the ball drops. Then the game goes on from the replay.
    /// </summary>
    IEnumerator ReplayHole(GolfHole hole)
    {
        Ball ball = golfer.Ball;
        ball.ResetBall();
        bool spawned = false;

        for (int i = 0; i < hole.Shots.Count && !ball.IsBallSunk(); i++)
        {
            GolfShot shot = hole.Shots[i];
            if (shot.IsMulligan)
            {
                continue;
            }

            if (!spawned)
            {
                ball.Spawn(shot.Position);
                spawned = true;
            }
            else
            {
                ball.SetPosition(shot.Position);
            }

            yield return new WaitForSeconds(shotInterval);

            yield return StartCoroutine(PlayShot(ball, shot));
        }

        yield return new WaitForSeconds(shotInterval);

        replayCoroutine = null;
        fullReplayRunning = false;
        GolfFlowController.ContinueGameFlow();
    }

    IEnumerator ReplaySingleShot(GolfShot shot, string hudMenuName, UIMenuManager.TransitionType transitionType)
    {
        Ball ball = golfer.Ball;
        ball.Spawn(shot.Position);
        GolfTime.SetFixedGolfTime(shot.TimeStamp);

        yield return StartCoroutine(PlayShot(ball, shot));

        replayCoroutine = null;
        singleShotReplaying = false;
        UIMenuManager.GetInstance().TransitionToMenu(hudMenuName, transitionType, UIMenuManager.StackOptions.Pop);
    }

    /// <summary>
    /// Hits the ball as the shot did and waits until it has come to rest.
    /// </summary>
    IEnumerator PlayShot(Ball ball, GolfShot shot)
    {
        ball.Hit(shot.HitForce, golfer.GolfSwingInput.clubSurface, shot.BonusPowerTime);

        yield return new WaitForFixedUpdate();
        while (ball.BallSimulating)
        {
            yield return null;
        }
    }
}
