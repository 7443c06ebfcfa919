/*
 * Awards an achievement when one of three trigger messages arrives: each handler checks
 * IsAchievementCriteriaMet and, if it passes, awards the GetAchievementMetric value with the
 * inspector quantity. Subclasses override the metric and the criteria. Only the OnTrigger path
 * also calls Triggered after awarding.
 */
using UnityEngine;

public class AchievementTrigger : MonoBehaviour
{
    public int quantity = 1;

    public virtual string GetAchievementMetric()
    {
        return "undefinded";
    }

    public virtual bool IsAchievementCriteriaMet()
    {
        return true;
    }

    protected virtual void Triggered()
    {
    }

    void OnTrigger()
    {
        if (IsAchievementCriteriaMet())
        {
            AchievementHelper.AwardAchievement(GetAchievementMetric(), quantity);
            // Triggered runs only after an award, so an override can rely on the achievement
            // already having been sent.
            Triggered();
        }
    }

    void OnTriggerCollision(Collision collision)
    {
        if ( IsAchievementCriteriaMet())
        {
            AchievementHelper.AwardAchievement(GetAchievementMetric(), quantity);
        }
    }

	void OnTriggerSurfaceCollision( SurfaceCollisionParameters parameters )
	{
        if ( IsAchievementCriteriaMet())
        {
            AchievementHelper.AwardAchievement(GetAchievementMetric(), quantity);
        }
	}
}
