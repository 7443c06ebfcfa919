using UnityEngine;

/// <summary>
/// A zone that pushes the ball (OnForceTriggerStay); the force is in rotation's local space when
/// rotation is set.
/// </summary>
public class ForceTrigger : MonoBehaviour
{
    public Vector3 force;
    public Transform rotation;
}
