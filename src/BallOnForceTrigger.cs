/*
 * Each stay adds the trigger's force as an acceleration, first rotated by its rotation transform's
 * world matrix when one is set.
 */
using UnityEngine;

public class BallOnForceTrigger : MonoBehaviour
{
	public Ball ball;
	
	void        OnForceTriggerStay(ForceTrigger forceTrigger)
	{
		Vector3 force = forceTrigger.force;
		if(forceTrigger.rotation != null)
		{
			force = (Matrix4x4Utility.GetRotation(forceTrigger.rotation.localToWorldMatrix))*force;
		}
		
		ball.ballRigidbody.AddForce(force, ForceMode.Acceleration);
	}
}
