/*
 * Counts shark-fin hits during the current shot in a static counter that the next swing clears. It
 * does not award anything on a hit. The award happens when something calls CheckLandAchievement,
 * which grants HitSharkLand once if any hit occurred and then clears the count.
 */
using UnityEngine;

public class HitSharkFinLandAchievement : MonoBehaviour
{
	//---------------------------------------------------------
	void Awake()
	{
		Golfer.onSwingTaken += ResetCounter;
		// Every instance's Awake clears the shared counter. Hits recorded before another fin wakes
		// would be lost.
		hitsThisShot = 0;
	}
	
	// ----------------------------------------------------------------
	void OnDestroy()
	{
		Golfer.onSwingTaken -= ResetCounter;
	}
	
	// ----------------------------------------------------------------
	void OnTriggerCollision(Collision collision)
	{
		hitsThisShot++;
	}

	// ----------------------------------------------------------------
	void ResetCounter()
	{
		hitsThisShot = 0;
	}

	// ----------------------------------------------------------------
	public static void CheckLandAchievement()
	{
		if ( hitsThisShot > 0 )
		{
			AchievementHelper.AwardAchievement("HitSharkLand", 1);
			// Clearing the count after awarding stops a second call in the same shot from awarding
			// again.
			hitsThisShot = 0;
		}
	}

	static int hitsThisShot = 0;
	static public int HitsThisShot
	{
		get { return hitsThisShot; }
	}

}
