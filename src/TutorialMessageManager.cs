/// <summary>
/// Shows and hides the tutorial's messages, one at a time.
/// </summary>
public static class TutorialMessageManager
{
    public static void ShowMessage(TutorialMessageParameters message)
    {
        // TODO(skeleton)
    }

    public static void HideMessage(TutorialMessageParameters message)
    {
        // TODO(skeleton)
    }

    public static void HideMessage(TutorialMessageParameters message, bool instant, bool hideAll)
    {
        // TODO(skeleton)
    }

    public static bool IsCurrentlyDisplayingMessage()
    {
        return false; // TODO(skeleton)
    }
}
