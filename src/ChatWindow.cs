using UnityEngine;

/// <summary>
/// The chat window's line: the newest unread message, or the prompt to send one when nothing is
/// unread.
/// </summary>
public class ChatWindow : MonoBehaviour
{
    private static string unreadMessage = string.Empty;
    private static bool hasUnreadMessage;

    public TextMesh messageText;

    public static void SetUnreadChatMessage(string message, bool hasUnread)
    {
        unreadMessage = message;
        hasUnreadMessage = hasUnread;
    }

    void Update()
    {
        messageText.text = hasUnreadMessage ? unreadMessage : Constants.UIStrings.SendAMessage;
    }
}
