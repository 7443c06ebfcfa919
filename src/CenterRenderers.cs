using UnityEngine;

/// <summary>
/// Centres the renderers below this object on it, across: a row of text and icons whose width
/// changes stays centred on its anchor.
/// </summary>
public class CenterRenderers : MonoBehaviour
{
    public void Align()
    {
        Vector3 min, max;
        Align(out min, out max);
    }

    /// <summary>
    /// Also gives the corners of the renderers' bounds once centred. Disabled renderers take no
    /// space; with none, both corners are this object's position.
    /// </summary>
    public void Align(out Vector3 min, out Vector3 max)
    {
        min = max = transform.position;
        bool first = true;
        Bounds bounds = new Bounds(transform.position, Vector3.zero);
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; ++i)
        {
            if (!renderers[i].enabled)
            {
                continue;
            }
            Bounds rendererBounds = renderers[i].bounds;
            if (first)
            {
                first = false;
                bounds = rendererBounds;
            }
            bounds.Encapsulate(rendererBounds.min);
            bounds.Encapsulate(rendererBounds.max);
        }
        if (first)
        {
            return;
        }

        Vector3 offset = Vector3.zero;
        offset.x = transform.position.x - bounds.center.x;
        foreach (Transform child in transform)
        {
            child.position += offset;
        }
        min = bounds.min + offset;
        max = bounds.max + offset;
    }
}
