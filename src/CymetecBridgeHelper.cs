using UnityEngine;

/// <summary>
/// Menu buttons' link to the bridge.
/// </summary>
public class CymetecBridgeHelper : MonoBehaviour
{
    public void OnMenuPressed()
    {
        // TODO(skeleton)
    }
}
