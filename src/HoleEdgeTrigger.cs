using UnityEngine;

/// <summary>
/// The ring around the cup: a rigidbody in it gets OnHoleEdgeStay every physics step, and the
/// ball is pulled towards the hole, from minPullForce at maxRadius up to maxPullForce at
/// minRadius.
/// </summary>
public class HoleEdgeTrigger : MonoBehaviour
{
    public SphereCollider maxRadius;
    public SphereCollider minRadius;
    public float minPullForce;
    public float maxPullForce;

    void OnTriggerStay(Collider collider)
    {
        if (collider.attachedRigidbody != null)
        {
            collider.gameObject.SendMessage("OnHoleEdgeStay", this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
