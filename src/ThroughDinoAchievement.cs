/*
 * Awards ThroughDino only while the active golfer's ball is simulating. It tracks that ball
 * through the active-golfer-changed event.
 */
using UnityEngine;

public class ThroughDinoAchievement : AchievementTrigger
{
	// ----------------------------------------------------------------
	void Awake()
	{
		Golfer.onActiveGolferChangedEvent += GolferChanged;
	}

	void OnDestroy()
	{
		Golfer.onActiveGolferChangedEvent -= GolferChanged;
	}

	// ----------------------------------------------------------------
	void GolferChanged(Golfer golfer)
	{
		if (golfer != null)
		{
			// A null golfer keeps the previous ball instead of clearing it.
			ball = golfer.Ball;
		}
	}

	// ----------------------------------------------------------------
	public override bool IsAchievementCriteriaMet()
	{
		// No award is possible until an active golfer has been seen.
		if (ball == null)
		{
			return false;
		}

		return ball.BallSimulating;
	}

	// ----------------------------------------------------------------
	public override string GetAchievementMetric()
	{
		return "ThroughDino";
	}

	Ball ball = null;
}
