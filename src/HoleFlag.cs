using UnityEngine;

/// <summary>
/// The hole's flag, told when the hole starts and finishes.
/// </summary>
public class HoleFlag : MonoBehaviour
{
    public void HoleStarted()
    {
        // TODO(skeleton)
    }

    public void HoleFinished()
    {
        // TODO(skeleton)
    }
}
