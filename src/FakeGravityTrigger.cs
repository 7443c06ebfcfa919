using UnityEngine;

/// <summary>
/// A zone that adds its force to the ball's gravity (OnFakeGravityTriggerEnter/Exit).
/// </summary>
public class FakeGravityTrigger : MonoBehaviour
{
    public float force;
}
