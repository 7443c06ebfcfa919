/*
 * Awards the BarnRoof metric using the base trigger's unchanged criteria.
 */
using UnityEngine;

public class EnterBarnRoof : AchievementTrigger
{
    public override string GetAchievementMetric()
    {
        return "BarnRoof";
    }
}
