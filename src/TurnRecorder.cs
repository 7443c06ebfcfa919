using UnityEngine;
using System;

/// <summary>
/// Records the shots, pickups and points of the hole a golfer is playing.
/// </summary>
public class TurnRecorder
{
    public event Action onPointsCollected;

    public Vector3 LastPosition
    {
        get { return Vector3.zero; } // TODO(skeleton)
    }

    public GolfHole GetCurrentHole()
    {
        return null; // TODO(skeleton)
    }

    public int GetTotalStrokes(bool includeMulligans)
    {
        return 0; // TODO(skeleton)
    }

    public int GetMullganCountOnCurrentHole()
    {
        return 0; // TODO(skeleton)
    }

    public bool HasRecordedShot(bool includeMulligans)
    {
        return false; // TODO(skeleton)
    }

    public void MulliganShot()
    {
        // TODO(skeleton)
    }

    public void InitialiseNewHole()
    {
        // TODO(skeleton)
    }

    public void RecordFinalBallPosition(Transform ballTransform)
    {
        // TODO(skeleton)
    }

    public void RecordPoints(int points)
    {
        // TODO(skeleton)
    }

    public void RecordBonusTokenCollected(int count)
    {
        // TODO(skeleton)
    }

    public void RecordCoinTokenCollected(int count)
    {
        // TODO(skeleton)
    }

    public void RecordAllTokensBonus(PointsToken.CollectionType collectionType)
    {
        // TODO(skeleton)
    }
}
