/*
 * Pulls the ball toward a hole while it is inside a hole edge's maximum radius, harder nearer the
 * minimum radius. After a shot that touched an edge but did not sink, it shows a mulligan hint;
 * swing and shot-finished events reset the touch flag.
 */
using UnityEngine;

public class BallOnHoleEdge : MonoBehaviour
{
	public Ball ball;
	
	bool wasOnEdge = false;
	bool activated = true;
	
	void OnHoleEdgeStay(HoleEdgeTrigger holeEdge)
	{
		if(enabled == false || activated == false) { return; }

		Vector3 towardHole = holeEdge.transform.position-ball.ballRigidbody.position;
		float distance = towardHole.magnitude;
		float lerpAmount = 0.0f;

		if(distance > holeEdge.maxRadius.radius) { return; }
		wasOnEdge = true;

		// InverseLerp gives 0 at maxRadius and 1 at minRadius; for example, max 1, min 0.2 and
		// distance 0.6 give 0.5.
		lerpAmount = Mathf.InverseLerp(holeEdge.maxRadius.radius, holeEdge.minRadius.radius, distance);

		float forceAmount = Mathf.Min(holeEdge.maxPullForce, Mathf.Lerp(holeEdge.minPullForce, holeEdge.maxPullForce, lerpAmount));
		ball.ballRigidbody.AddForce(towardHole.normalized*forceAmount, ForceMode.Acceleration);
	}
	
	public void OnBallSpawn()
	{
		activated = true;
	}
	
	public void OnShot()
	{
		wasOnEdge = false;
	}
	
	public void OnShotFinished()
	{
		if(ball.IsBallSunk() == false && wasOnEdge == true)
		{
			Powerup.ShowHint(PowerupDefinition.PowerupHintWhen.Mulligan, true, false, true);
		}
		wasOnEdge = false;
	}

	void Awake()
	{
		Golfer.onSwingTaken += OnShot;
		Golfer.onShotFinished += OnShotFinished;
	}
	
	void OnDestroy()
	{
		Golfer.onSwingTaken -= OnShot;
		Golfer.onShotFinished -= OnShotFinished;
	}
}
