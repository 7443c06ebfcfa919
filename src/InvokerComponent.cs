using UnityEngine;

/// <summary>
/// An Invoker on its own component, fired by UI toggles and sliding popups.
/// </summary>
public class InvokerComponent : MonoBehaviour
{
    public void Fire()
    {
        // TODO(skeleton)
    }
}
