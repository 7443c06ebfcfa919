using UnityEngine;

/// <summary>
/// As the name suggests this adds some extension methods to the default Transform component.
/// </summary>
public static class TransformExtensions 
{
    /// <summary>
    /// Depth-first search: a match inside the first child's subtree wins over a later sibling with
    /// the same name. Returns null when nothing matches.
    /// </summary>
    public static Transform FindChildRecursive(this Transform transform, string searchName)
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);

            if( child.name == searchName)
            {
                return child;
            }

            Transform innerChild = FindChildRecursive(child,searchName);
            if( innerChild != null)
            {
                return innerChild;
            }
        }

        return null;
    }
}
