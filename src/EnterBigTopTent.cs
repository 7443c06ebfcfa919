/*
 * Awards the EnterBigTop metric using the base trigger's unchanged criteria.
 */
using UnityEngine;

public class EnterBigTopTent : AchievementTrigger
{
	public override string GetAchievementMetric()
	{
		return "EnterBigTop";
	}
}
