using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scorecard record of one hole: its shots, score and the ball's final position.
/// </summary>
public class GolfHole
{
    public int holeIndex;
    public int totalScore;
    public bool holeCompleted;
    public bool previousHoleWasHoleInOne;
    public Vector3 finalBallPosition;
    public float finalTimeStamp;
    public Ball.PowerBallType powerBallType;
    public bool powerBallCounted;
    public List<GolfShot> Shots = new List<GolfShot>();

    public void HoleComplete(bool previousHoleWasHoleInOne)
    {
        // TODO(skeleton)
    }

    public bool WasHoleInOne()
    {
        return false; // TODO(skeleton)
    }

    public int GetTotalScore()
    {
        return 0; // TODO(skeleton)
    }

    public int GetTotalShotCount(bool includeMulligans)
    {
        return 0; // TODO(skeleton)
    }

    public GolfShot GetLastShot(bool includeMulligans)
    {
        return null; // TODO(skeleton)
    }

    public int GetAdditionalPoints()
    {
        return 0; // TODO(skeleton)
    }

    public bool GetAllTokensCollected(PointsToken.CollectionType collectionType)
    {
        return false; // TODO(skeleton)
    }

    public int GetTotalBonusTokens()
    {
        return 0; // TODO(skeleton)
    }

    public int GetTotalCoinTokens()
    {
        return 0; // TODO(skeleton)
    }

    public int GetTotalMulliganCount()
    {
        return 0; // TODO(skeleton)
    }

    public int GetTotalPowerClubCount()
    {
        return 0; // TODO(skeleton)
    }
}
