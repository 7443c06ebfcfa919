using UnityEngine;

/// <summary>
/// A course theme, loaded from Resources/Themes and applied by ThemeManager.
/// </summary>
public class Theme : MonoBehaviour
{
    // TODO(skeleton)
}
