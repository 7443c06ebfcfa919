using UnityEngine;

/// <summary>
/// Helpers for Matrix4x4.
/// </summary>
public static class Matrix4x4Utility
{
    /// <summary>
    /// The rotation of a transform matrix, from the directions its z and y axes point in; scale
    /// is ignored.
    /// </summary>
    public static Quaternion GetRotation(Matrix4x4 matrix)
    {
        return Quaternion.LookRotation(matrix.GetColumn(2), matrix.GetColumn(1));
    }
}
