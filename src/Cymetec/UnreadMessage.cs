/*
 * Holds one unread message with its sender's numeric ID and a flag for system messages, empty by
 * default.
 */
namespace Cymetec
{
    public class UnreadMessage
    {
        public long SenderPlayerId;
        public string Message;
        public bool IsSystem;

        public UnreadMessage()
        {
            SenderPlayerId = 0;
            Message = string.Empty;
            IsSystem = false;
        }
	}
}
