using UnityEngine;

/// <summary>
/// The cup's trigger: a rigidbody that drops into it gets OnHoleEnter with this trigger. radius
/// is the cup's, within which a sunk ball is kept; holeSurface is the cup's surface it bounces
/// off.
/// </summary>
public class HoleTrigger : MonoBehaviour
{
    public Hole hole;
    public float radius;
    public Surface holeSurface;

    void OnTriggerEnter(Collider collider)
    {
        if (collider.attachedRigidbody != null)
        {
            collider.gameObject.SendMessage("OnHoleEnter", this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
