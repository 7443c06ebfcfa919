using UnityEngine;

/// <summary>
/// The contact of a surface collision, handed to the OnTriggerSurfaceCollision handlers.
/// </summary>
public class SurfaceCollisionParameters
{
    public Collider collider1;
    public Vector3 normal1;
    public Vector3 point;
    public Vector3 relativeVelocity;
    public Vector3 impactForceSum;
}
