/*
 * Tracks the fake gravity triggers the ball is inside and, while the ball is on a surface, pushes
 * it along the slope below with their summed force as an acceleration.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallOnFakeGravityTrigger : MonoBehaviour
{
	public Ball ball;
	public LayerMask groundLayers;

	List<FakeGravityTrigger> triggers = new List<FakeGravityTrigger>(3);
	
	void        OnFakeGravityTriggerEnter(FakeGravityTrigger trigger)
	{
		if(triggers.Contains(trigger) == false)
		{
			triggers.Add(trigger);
		}
	}
	
	void       OnFakeGravityTriggerExit(FakeGravityTrigger trigger)
	{
		if(triggers.Contains(trigger) == true)
		{
			triggers.Remove(trigger);
		}
	}
	
	void OnResetBall()
	{
		triggers.Clear();
	}

	void        FixedUpdate()
	{
		if(triggers.Count > 0 && ball.ballOnSurface.IsOnSurface() == true)
		{
			float force = 0.0f;
			
			//do all force triggers at the same time as they can stack
			for(int i=0; i<triggers.Count; i++)
			{
				force += triggers[i].force;
			}
			
			Ray ray = new Ray(ball.ballRigidbody.position, Vector3.down);
			RaycastHit info;
		
			bool hitSomething = Physics.Raycast(ray, out info, 10.0f, groundLayers.value);

			if(hitSomething)
			{
				Vector3 normal = info.normal;
				// Dropping the normal's vertical part points the push downhill; on flat ground the
				// normal is straight up, and the zero vector yields no force.
				normal.y = 0.0f;
				ball.rigidbody.AddForce(normal.normalized*force, ForceMode.Acceleration);
			}
		}
	}
}
