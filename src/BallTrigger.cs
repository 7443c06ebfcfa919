using UnityEngine;

/// <summary>
/// Sets off the trigger receivers on a course piece's own object (AchievementTrigger,
/// SoundTrigger, AnimationTrigger and the like) when the ball goes through or hits the piece: a
/// rigidbody entering its trigger sends OnTrigger, one hitting its collider sends
/// OnTriggerCollision with the collision.
/// </summary>
public class BallTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider collider)
	{
		if (collider.attachedRigidbody != null)
		{
			SendMessage("OnTrigger", SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.rigidbody != null)
		{
			SendMessage("OnTriggerCollision", collision, SendMessageOptions.DontRequireReceiver);
		}
	}
}
