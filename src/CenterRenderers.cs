using UnityEngine;

/// <summary>
/// Centres the renderers below this object on it.
/// </summary>
public class CenterRenderers : MonoBehaviour
{
    public void Align()
    {
        // TODO(skeleton)
    }

    /// <summary>
    /// Also gives the corners of the renderers' bounds.
    /// </summary>
    public void Align(out Vector3 min, out Vector3 max)
    {
        min = Vector3.zero; // TODO(skeleton)
        max = Vector3.zero;
    }
}
