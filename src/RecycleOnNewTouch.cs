using UnityEngine;

/// <summary>
/// Recycles its object when a new touch begins, once triggered.
/// </summary>
public class RecycleOnNewTouch : MonoBehaviour
{
    public void OnTrigger()
    {
        // TODO(skeleton)
    }
}
