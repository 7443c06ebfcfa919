using UnityEngine;

/// <summary>
/// Keeps an object's state (such as a token's) for the hole, so it can be restored.
/// </summary>
public class PersistentState : MonoBehaviour
{
    public void SaveStateChange(int state)
    {
        // TODO(skeleton)
    }
}
