/// <summary>
/// The unread chat message counter.
/// </summary>
public static class ChatCounterDisplay
{
    public static void IncrementUnreadChatMessageCount()
    {
        // TODO(skeleton)
    }

    public static void SetUnreadChatMessageCount(int count)
    {
        // TODO(skeleton)
    }
}
