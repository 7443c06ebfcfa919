/*
 * Works like the out-of-bounds handler but for death triggers. A visible ball gets the trigger's
 * effect and is frozen and hidden; after one second it is stopped, returned to its last recorded
 * position outside full replays, and shown again.
 */
using UnityEngine;

public class BallOnDeathTriggerEnter : MonoBehaviour
{
	public Ball ball;

	private float         delay         = 1.0f;

	void        OnDeathTriggerEnter(DeathTrigger trigger)
	{
		if(ball.IsVisible == false) { return; }
		CancelInvoke();
		
		ObjectPoolManager.InstantiatePooled(trigger.deathEffect, ball.transform.position, Quaternion.identity);

		ball.ballRigidbody.isKinematic = true;
		ball.Hide();
		
		if(!TurnReplayer.IsFullReplayRunning ()) { Powerup.ShowHint(PowerupDefinition.PowerupHintWhen.Mulligan, true, true, true); }
		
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
