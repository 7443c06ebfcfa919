using UnityEngine;

/// <summary>
/// Helpers for Matrix4x4.
/// </summary>
public static class Matrix4x4Utility
{
    public static Quaternion GetRotation(Matrix4x4 matrix)
    {
        return Quaternion.identity; // TODO(skeleton)
    }
}
