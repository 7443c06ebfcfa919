using UnityEngine;

/// <summary>
/// Keeps track of the UI elements that take input; Flush drops the input in progress.
/// </summary>
public class UIElementManager : MonoBehaviour
{
    public static UIElementManager GetInstance()
    {
        return null; // TODO(skeleton)
    }

    public static void DisableUIElement(UIElement element, bool instantTransition)
    {
        // TODO(skeleton)
    }

    public static void IgnoreUIElement(UIElement element, InputData input)
    {
        // TODO(skeleton)
    }

    public void Flush()
    {
        // TODO(skeleton)
    }
}
