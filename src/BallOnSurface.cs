using UnityEngine;

/// <summary>
/// Tracks whether the ball touches a surface, and its bounces off walls this shot.
/// </summary>
public class BallOnSurface : MonoBehaviour
{
    public int BounceOffWallShotCount;

    public bool IsOnSurface()
    {
        return false; // TODO(skeleton)
    }
}
