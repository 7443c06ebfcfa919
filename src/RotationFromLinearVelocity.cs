using UnityEngine;

/// <summary>
/// Rolls the ball's mesh to match how fast it moves.
/// </summary>
public class RotationFromLinearVelocity : MonoBehaviour
{
    // TODO(skeleton)
}
