using UnityEngine;

/// <summary>
/// A zone that pushes the ball: a rigidbody in it gets OnForceTriggerStay every physics step. The
/// force is in rotation's local space when rotation is set.
/// </summary>
public class ForceTrigger : MonoBehaviour
{
    public Vector3 force;
    public Transform rotation;

    void OnTriggerStay(Collider collider)
    {
        if (collider.attachedRigidbody != null)
        {
            collider.gameObject.SendMessage("OnForceTriggerStay", this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
