/// <summary>
/// Sends the mulligan analytics events to the host as Flurry events.
/// </summary>
public static class FlurryHelper
{
    public static void SendMulliganFreeUsed()
    {
        Cymetec.Bridge.SendFlurryAnalyticsEvent("MulliganFreeUsed");
    }

    public static void SendMulliganPaidUsed()
    {
        Cymetec.Bridge.SendFlurryAnalyticsEvent("MulliganPaidUsed");
    }
}
