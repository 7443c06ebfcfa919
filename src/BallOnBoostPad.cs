/*
 * On entering a boost pad, sets the ball's velocity to the pad's boost along its forward axis,
 * plus an optional bonus from the ball's current speed.
 */
using UnityEngine;

public class BallOnBoostPad : MonoBehaviour
{
	public Ball ball;
	
	public void         OnBoostPadEnter(BoostPadTrigger trigger)
	{
		Vector3 boost = trigger.boostDirection.transform.forward*trigger.boostVelocity;
		
		// This is a cosine from -1 to 1, so the bonus runs from none when the ball moves against
		// the pad to twice its speed, times the bonus factor, when it moves along it.
		float speedInDirection = Vector3.Dot(ball.ballRigidbody.velocity.normalized, trigger.boostDirection.transform.forward);
		if(trigger.velocityDotBoostBonus > 0.0f)
		{
			boost += trigger.boostDirection.transform.forward * 
						(ball.ballRigidbody.velocity.magnitude * (1.0f + speedInDirection)) *
						trigger.velocityDotBoostBonus;
		}
		
		if(trigger.boostEffect != null)
		{
			Quaternion rotation = Quaternion.identity;
			if(trigger.spawnEffectInBoostDirection)
			{
				rotation = trigger.boostDirection.rotation;
			}
			ObjectPoolManager.InstantiatePooled(trigger.boostEffect, ball.transform.position, rotation);
		}
		
		ball.ballRigidbody.AddForce(-ball.ballRigidbody.velocity + boost, ForceMode.VelocityChange);
	}
}
