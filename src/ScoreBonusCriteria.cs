using UnityEngine;

/// <summary>
/// A condition for a hole's score bonus.
/// </summary>
public abstract class ScoreBonusCriteria : MonoBehaviour
{
    public abstract bool BonusAchieved(GolfHole hole);
}
