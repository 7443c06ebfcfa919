/// <summary>
/// The scorecard screens' controller.
/// </summary>
public static class ScorecardController
{
    private static bool showAdAfterTurn;

    /// <summary>
    /// Whether the scorecard screen shows an ad once the turn is over; each hole starts without
    /// one. The screen itself is scene content, which is not written.
    /// </summary>
    public static void ShouldShowAdAfterTurn(bool showAd)
    {
        showAdAfterTurn = showAd;
    }
}
