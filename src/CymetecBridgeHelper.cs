using UnityEngine;
using Cymetec;

/// <summary>
/// Menu buttons' link to the bridge.
/// </summary>
public class CymetecBridgeHelper : MonoBehaviour
{
    /// <summary>
    /// The menu button leaves the game for the host app's menu.
    /// </summary>
    public void OnMenuPressed()
    {
        Bridge.DismissUnity();
    }
}
