/// <summary>
/// Sends the mulligan analytics events.
/// </summary>
public static class FlurryHelper
{
    public static void SendMulliganFreeUsed()
    {
        // TODO(skeleton)
    }

    public static void SendMulliganPaidUsed()
    {
        // TODO(skeleton)
    }
}
