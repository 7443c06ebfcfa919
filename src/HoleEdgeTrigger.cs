using UnityEngine;

/// <summary>
/// The ring around the cup: a ball staying in it gets OnHoleEdgeStay and is pulled towards the
/// hole.
/// </summary>
public class HoleEdgeTrigger : MonoBehaviour
{
    public SphereCollider maxRadius;
    public SphereCollider minRadius;
    public float minPullForce;
    public float maxPullForce;
}
