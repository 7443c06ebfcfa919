using UnityEngine;

/// <summary>
/// A zone whose focus point the camera frames while the ball is inside it
/// (OnCameraFocusEnter/Exit).
/// </summary>
public class CameraFocusTrigger : MonoBehaviour
{
    // TODO(skeleton)
}
