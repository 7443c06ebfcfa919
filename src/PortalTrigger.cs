using UnityEngine;
using System;

/// <summary>
/// Takes the ball in at entryPoint and moves it along the portal to its exit. Derived portals
/// react to the entered, exited and canceled events.
/// </summary>
public class PortalTrigger : MonoBehaviour
{
    protected Vector3 entryPoint;

    protected event Action<Collider> onEnteredSpecific;
    protected event Action<Collider> onExitedSpecific;
    protected event Action<Collider> onCanceledSpecific;

    protected float GetDistance()
    {
        return 0f; // TODO(skeleton)
    }

    public virtual Vector3 GetTweenPosition(float distanceTraveled)
    {
        return Vector3.zero; // TODO(skeleton)
    }
}
