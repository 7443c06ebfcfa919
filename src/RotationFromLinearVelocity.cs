using UnityEngine;

/// <summary>
/// Rolls the ball's mesh to match how fast it moves: each physics step it turns about the
/// horizontal axis across its path by the distance moved over its radius.
/// </summary>
public class RotationFromLinearVelocity : MonoBehaviour
{
	public Rigidbody body;
	public float radius = 0.5f;
	
	void FixedUpdate()
	{
		Vector3 velocity = body.velocity;
		velocity.y = 0.0f;
		float speed = velocity.magnitude;
		// A ball at rest, or one moving straight up or down, does not roll.
		if(speed < 0.001f || radius <= 0.0f) { return; }
		
		Vector3 axis = Vector3.Cross(Vector3.up, velocity / speed);
		float angle = speed * Time.fixedDeltaTime / radius * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis(angle, axis) * transform.rotation;
	}
}
