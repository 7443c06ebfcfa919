/*
 * Sends OnTokenEnter, carrying this trigger, to the GameObject of any collider that has a
 * rigidbody. The receiver can reach the token through tokenNode.
 */
using UnityEngine;

public class TokenTrigger : MonoBehaviour
{
	public Token tokenNode;
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.attachedRigidbody != null)
		{
			collider.gameObject.SendMessage("OnTokenEnter", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
