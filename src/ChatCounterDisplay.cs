using UnityEngine;

/// <summary>
/// The unread chat message counter: the count is kept for the game, and each counter on screen
/// shows it, blank when nothing is unread.
/// </summary>
public class ChatCounterDisplay : MonoBehaviour
{
    private static int unreadCount;

    public TextMesh countText;

    public static void IncrementUnreadChatMessageCount()
    {
        unreadCount++;
    }

    public static void SetUnreadChatMessageCount(int count)
    {
        unreadCount = count;
    }

    void Update()
    {
        countText.text = unreadCount > 0 ? unreadCount.ToString() : string.Empty;
    }
}
