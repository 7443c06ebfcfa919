using UnityEngine;

/// <summary>
/// The cup's trigger: the ball that enters it gets OnHoleEnter with this trigger.
/// </summary>
public class HoleTrigger : MonoBehaviour
{
    public Hole hole;
    public float radius;
    public Surface holeSurface;
}
