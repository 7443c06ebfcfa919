/*
 * Freezes and hides an out-of-bounds ball with an effect; outside full replays it also counts the
 * event, shows a mulligan hint and awards an achievement. After one second the ball is stopped,
 * moved back to its last recorded position except in full replays, and shown; OnMulligan cancels
 * that and shows it at once.
 */
using UnityEngine;

public class BallOnOutOfBounds : MonoBehaviour
{
	public Ball ball;
	public GameObject outOfBoundsEffect;

	private float         delay         = 1.0f;

	void        OnOutOfBounds()
	{ 
		CancelInvoke();
		
		ObjectPoolManager.InstantiatePooled(outOfBoundsEffect, ball.transform.position, Quaternion.identity);

		ball.ballRigidbody.isKinematic = true;
		ball.Hide();
		
		if(!TurnReplayer.IsFullReplayRunning ()) 
		{
			GolfFlowController.GetGameState().State.EventHoleEnd().OutOfBounds++;
			Powerup.ShowHint(PowerupDefinition.PowerupHintWhen.Mulligan, true, true, true);
			AchievementHelper.AwardAchievement("OutOfBounds", 1);
		}
		
		Invoke("RespawnBall", delay);
	}

	private void        RespawnBall()
	{
		ball.StopSimulating();
		if(!TurnReplayer.IsFullReplayRunning ()) { ball.SetPosition(ball.turnRecorder.LastPosition); }
		ball.Show();
        ball.CreateSpawnEffect();
	}

	public void         OnMulligan()
	{
		if(IsInvoking())
		{
			ball.Show();
			CancelInvoke();
		}
	}
}
