using UnityEngine;
using System;

/// <summary>
/// Records the hole a golfer is playing: each shot with its time and start position, mulligans,
/// and the points and tokens collected. The current hole is the turn's in-progress hole, and only
/// the player whose turn it is has one.
/// </summary>
public class TurnRecorder : MonoBehaviour
{
    public event Action onPointsCollected;

    private GolfPlayer golfPlayer;
    private GolfTurnState state;

    /// <summary>
    /// Binds the recorder to its player and to the turn's state, where the holes are kept.
    /// </summary>
    public void Initialise(GolfPlayer golfPlayer, GolfTurnState state)
    {
        this.golfPlayer = golfPlayer;
        this.state = state;
    }

    /// <summary>
    /// Where the last shot that counts was taken from, so a ball lost on that shot goes back
    /// there. With no shot yet it is the origin.
    /// </summary>
    public Vector3 LastPosition
    {
        get
        {
            GolfShot lastShot = GetCurrentHole() != null ? GetCurrentHole().GetLastShot(false) : null;
            return lastShot != null ? lastShot.Position : Vector3.zero;
        }
    }

    public GolfHole GetCurrentHole()
    {
        if (state == null || golfPlayer == null || !golfPlayer.IsPlayersTurn)
        {
            return null;
        }
        return state.InProgressHole;
    }

    public int GetTotalStrokes(bool includeMulligans)
    {
        return GetCurrentHole() != null ? GetCurrentHole().GetTotalShotCount(includeMulligans) : 0;
    }

    public int GetMullganCountOnCurrentHole()
    {
        return GetCurrentHole() != null ? GetCurrentHole().GetTotalMulliganCount() : 0;
    }

    public bool HasRecordedShot(bool includeMulligans)
    {
        return GetTotalStrokes(includeMulligans) > 0;
    }

    /// <summary>
    /// Records a shot taken now from position, as the ball is hit with hitForce.
    /// </summary>
    public void RecordShot(Vector3 position, Vector3 hitForce, float bonusPowerTime, Club.PowerClub powerClub)
    {
        GolfHole hole = GetCurrentHole();
        if (hole == null)
        {
            return;
        }

        GolfShot shot = new GolfShot();
        shot.TimeStamp = GolfTime.GetFixedGolfTime();
        shot.Position = position;
        shot.HitForce = hitForce;
        shot.BonusPowerTime = bonusPowerTime;
        shot.PowerClub = powerClub;
        hole.Shots.Add(shot);
    }

    /// <summary>
    /// Undoes the last shot that counts: it stays on the hole, marked as a mulligan.
    /// </summary>
    public void MulliganShot()
    {
        GolfShot lastShot = GetCurrentHole() != null ? GetCurrentHole().GetLastShot(false) : null;
        if (lastShot != null)
        {
            lastShot.IsMulligan = true;
        }
    }

    /// <summary>
    /// Starts the player's next hole: a new in-progress hole of the turn, at the player's current
    /// hole index, with the hole's clock at 0.
    /// </summary>
    public void InitialiseNewHole()
    {
        GolfHole hole = new GolfHole();
        hole.holeIndex = GolfFlowController.GetGameState().GetCurrentHoleIndex(golfPlayer);
        state.InProgressHoles.Add(hole);

        GolfTime.SetFixedGolfTime(0.0f);
    }

    public void RecordFinalBallPosition(Transform ballTransform)
    {
        if (GetCurrentHole() != null)
        {
            GetCurrentHole().finalBallPosition = ballTransform.position;
        }
    }

    public void RecordPoints(int points)
    {
        if (GetCurrentHole() != null && points != 0)
        {
            GetCurrentHole().additionalPoints += points;
            PointsCollected();
        }
    }

    public void RecordBonusTokenCollected(int count)
    {
        if (GetCurrentHole() != null)
        {
            GetCurrentHole().bonusTokens += count;
            PointsCollected();
        }
    }

    public void RecordCoinTokenCollected(int count)
    {
        if (GetCurrentHole() != null)
        {
            GetCurrentHole().coinTokens += count;
        }
    }

    public void RecordAllTokensBonus(PointsToken.CollectionType collectionType)
    {
        if (GetCurrentHole() != null)
        {
            GetCurrentHole().allTokensCollected.Add(collectionType);
            PointsCollected();
        }
    }

    void PointsCollected()
    {
        if (onPointsCollected != null)
        {
            onPointsCollected();
        }
    }
}
