using UnityEngine;

/// <summary>
/// Shows player names, clipped to the space they have.
/// </summary>
public static class PlayerNameDisplay
{
    /// <summary>
    /// Shows as much of the text as fits in maxWidth (the width of the text's renderer), with the
    /// postfix after clipped text. Splitting on the separator clips whole words; a word too long
    /// for the space is clipped by characters.
    /// </summary>
    public static void CheckAndClipTextToFit(TextMesh textMesh, string text, float maxWidth, string postfix, bool splitOnSeparator, char separator)
    {
        textMesh.text = text;
        Renderer textRenderer = textMesh.renderer;
        if (textRenderer == null)
        {
            return;
        }

        string clipped = text;
        while (clipped.Length > 0 && textRenderer.bounds.size.x > maxWidth)
        {
            int end = clipped.Length - 1;
            if (splitOnSeparator && clipped.LastIndexOf(separator) > 0)
            {
                end = clipped.LastIndexOf(separator);
            }
            clipped = clipped.Substring(0, end);
            textMesh.text = clipped + postfix;
        }
    }
}
