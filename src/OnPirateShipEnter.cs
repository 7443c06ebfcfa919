using UnityEngine;

/// <summary>
/// The pirate ship's deck: while a ball is on board, hitting it from there (a putt from the ship)
/// and collecting a bonus gem there earn the ship's achievements.
/// </summary>
public class OnPirateShipEnter : MonoBehaviour
{
    static bool ballOnShip = false;

    void Awake()
    {
        GolfFlowController.onResetHole += ClearBallOnShip;
        BallPlacement.onPlacementReset += ClearBallOnShip;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.attachedRigidbody != null)
        {
            ballOnShip = true;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.attachedRigidbody != null)
        {
            ballOnShip = false;
        }
    }

    /// <summary>
    /// A ball on board when the ship's hole is unloaded is not on board in the next hole.
    /// </summary>
    void OnDestroy()
    {
        GolfFlowController.onResetHole -= ClearBallOnShip;
        BallPlacement.onPlacementReset -= ClearBallOnShip;
        ballOnShip = false;
    }

    /// <summary>
    /// A ball taken back to be placed, or to a new hole, leaves the deck with no trigger exit.
    /// </summary>
    void ClearBallOnShip()
    {
        ballOnShip = false;
    }

    public static void CheckPuttAchievement()
    {
        if (ballOnShip)
        {
            AchievementHelper.AwardAchievement(Constants.AchievementMetrics.PuttShip, 1);
        }
    }

    public static void CheckBonusGemAcheivement()
    {
        if (ballOnShip)
        {
            AchievementHelper.AwardAchievement(Constants.AchievementMetrics.BonusGemFromShip, 1);
        }
    }
}
