using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scorecard record of one hole: its shots, score, pickups and the ball's final position.
/// Shots undone by a mulligan stay in Shots, marked IsMulligan.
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
    // Points from pickups, bonus and coin tokens taken, and the colours whose tokens were all
    // collected.
    public int additionalPoints;
    public int bonusTokens;
    public int coinTokens;
    public List<PointsToken.CollectionType> allTokensCollected = new List<PointsToken.CollectionType>();
    // The states of the hole's objects (PersistentState) changed on it, by object path.
    public Dictionary<string, int> persistentStates = new Dictionary<string, int>();

    public void HoleComplete(bool previousHoleWasHoleInOne)
    {
        this.holeCompleted = true;
        this.previousHoleWasHoleInOne = previousHoleWasHoleInOne;
    }

    public bool WasHoleInOne()
    {
        return holeCompleted && GetTotalShotCount(false) == 1;
    }

    public int GetTotalScore()
    {
        return totalScore;
    }

    public int GetTotalShotCount(bool includeMulligans)
    {
        int count = 0;
        for (int i = 0; i < Shots.Count; i++)
        {
            if (includeMulligans || !Shots[i].IsMulligan)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Null when there is no such shot.
    /// </summary>
    public GolfShot GetLastShot(bool includeMulligans)
    {
        for (int i = Shots.Count - 1; i >= 0; i--)
        {
            if (includeMulligans || !Shots[i].IsMulligan)
            {
                return Shots[i];
            }
        }
        return null;
    }

    public int GetAdditionalPoints()
    {
        return additionalPoints;
    }

    public bool GetAllTokensCollected(PointsToken.CollectionType collectionType)
    {
        return allTokensCollected.Contains(collectionType);
    }

    public int GetTotalBonusTokens()
    {
        return bonusTokens;
    }

    public int GetTotalCoinTokens()
    {
        return coinTokens;
    }

    public int GetTotalMulliganCount()
    {
        return Shots.Count - GetTotalShotCount(false);
    }

    /// <summary>
    /// Shots taken with a power club, those undone by a mulligan included: the club was used.
    /// </summary>
    public int GetTotalPowerClubCount()
    {
        int count = 0;
        for (int i = 0; i < Shots.Count; i++)
        {
            if (Shots[i].PowerClub != Club.PowerClub.None)
            {
                count++;
            }
        }
        return count;
    }
}
