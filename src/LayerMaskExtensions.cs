using UnityEngine;

/// <summary>
/// Extension methods for LayerMask.
/// </summary>
public static class LayerMaskExtensions
{
    /// <summary>
    /// The indices of the layers set in the mask.
    /// </summary>
    public static int[] MaskToIndcies(this LayerMask mask)
    {
        return new int[0]; // TODO(skeleton)
    }
}
