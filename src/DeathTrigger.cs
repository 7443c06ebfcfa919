/*
 * Sends OnDeathTriggerEnter, carrying this trigger, to whatever touches it, whether through a
 * solid collision or by entering a trigger volume. Missing receivers are ignored.
 */
using UnityEngine;

public class DeathTrigger : MonoBehaviour
{
    // Variables
	public GameObject deathEffect;
	
    // ----------------------------------------------------------------
	void OnCollisionEnter ( Collision collision )
	{
		if (collision.gameObject != null)
		{
			// On a collision, the message goes to the GameObject of the other collision body.
			collision.gameObject.SendMessage("OnDeathTriggerEnter", this, SendMessageOptions.DontRequireReceiver);	
		}
	}
	
    // ----------------------------------------------------------------
	void OnTriggerEnter(Collider collider)
	{
		if( collider.gameObject != null )
		{
			// On trigger entry, the message goes to the collider's own GameObject, not to its
			// rigidbody's object.
			collider.gameObject.SendMessage("OnDeathTriggerEnter", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
