using System.Collections.Generic;

/// <summary>
/// Shows the tutorial's messages one at a time: a message shown while another is up waits its
/// turn, and hiding the one on screen brings up the next.
/// </summary>
public static class TutorialMessageManager
{
    private static List<TutorialMessageParameters> messages = new List<TutorialMessageParameters>();

    public static void ShowMessage(TutorialMessageParameters message)
    {
        if (message == null || messages.Contains(message))
        {
            return;
        }

        messages.Add(message);
        IsCurrentlyDisplayingMessage();
    }

    public static void HideMessage(TutorialMessageParameters message)
    {
        HideMessage(message, false, false);
    }

    /// <summary>
    /// A null message stands for the one on screen; hideAll also drops the ones waiting. Messages
    /// have no hide animation, so instant and not instant hide alike.
    /// </summary>
    public static void HideMessage(TutorialMessageParameters message, bool instant, bool hideAll)
    {
        if (hideAll)
        {
            messages.RemoveAll((TutorialMessageParameters m) => m == null);
            for (int i = 0; i < messages.Count; ++i)
            {
                messages[i].gameObject.SetActive(false);
            }
            messages.Clear();
        }
        else
        {
            if (message == null && IsCurrentlyDisplayingMessage())
            {
                message = messages[0];
            }
            if (message == null)
            {
                return;
            }
            messages.Remove(message);
            message.gameObject.SetActive(false);
        }

        IsCurrentlyDisplayingMessage();
    }

    /// <summary>
    /// Messages destroyed with their scene are dropped, and the first one left is on screen.
    /// </summary>
    public static bool IsCurrentlyDisplayingMessage()
    {
        messages.RemoveAll((TutorialMessageParameters m) => m == null);
        if (messages.Count == 0)
        {
            return false;
        }
        messages[0].gameObject.SetActive(true);
        return true;
    }
}
