using UnityEngine;

/// <summary>
/// A zone whose position the camera frames while the ball is inside it: a rigidbody entering and
/// leaving it gets OnCameraFocusEnter and OnCameraFocusExit.
/// </summary>
public class CameraFocusTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if (collider.attachedRigidbody != null)
        {
            collider.gameObject.SendMessage("OnCameraFocusEnter", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.attachedRigidbody != null)
        {
            collider.gameObject.SendMessage("OnCameraFocusExit", this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
