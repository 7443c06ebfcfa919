/// <summary>
/// The chat window with the newest unread message.
/// </summary>
public static class ChatWindow
{
    public static void SetUnreadChatMessage(string message, bool hasUnread)
    {
        // TODO(skeleton)
    }
}
