using UnityEngine;

/// <summary>
/// Shows player names, clipped to the space they have.
/// </summary>
public static class PlayerNameDisplay
{
    public static void CheckAndClipTextToFit(TextMesh textMesh, string text, float maxWidth, string postfix, bool splitOnSeparator, char separator)
    {
        // TODO(skeleton)
    }
}
