using UnityEngine;

/// <summary>
/// An out-of-bounds area: sends OnOutOfBounds to whatever rigidbody enters it; the ball's receiver
/// puts it back where its shot was taken.
/// </summary>
public class OutOfBoundsTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider collider)
	{
		if (collider.attachedRigidbody != null)
		{
			collider.gameObject.SendMessage("OnOutOfBounds", SendMessageOptions.DontRequireReceiver);
		}
	}
}
