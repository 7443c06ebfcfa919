using UnityEngine;

/// <summary>
/// A zone that pushes a ball on the ground downhill with its force, added to the forces of the
/// other zones it is in: a rigidbody entering and leaving it gets OnFakeGravityTriggerEnter and
/// OnFakeGravityTriggerExit.
/// </summary>
public class FakeGravityTrigger : MonoBehaviour
{
    public float force;

    void OnTriggerEnter(Collider collider)
    {
        if (collider.attachedRigidbody != null)
        {
            collider.gameObject.SendMessage("OnFakeGravityTriggerEnter", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.attachedRigidbody != null)
        {
            collider.gameObject.SendMessage("OnFakeGravityTriggerExit", this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
