using UnityEngine;

/// <summary>
/// The direction, force and swipe length of a hit, plus the after-touch added while the ball
/// moves.
/// </summary>
public class HitParameters
{
    public Vector3 hitDirection;
    public float hitForce;
    public float afterTouchForce;
    public float swingDistance;

    public void Initialise(Vector3 hitDirection, float hitForce, float swingDistance, float afterTouchForce)
    {
        this.hitDirection = hitDirection.normalized;
        this.hitForce = hitForce;
        this.swingDistance = swingDistance;
        this.afterTouchForce = afterTouchForce;
    }
}
