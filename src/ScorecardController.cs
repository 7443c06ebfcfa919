/// <summary>
/// The scorecard screens' controller.
/// </summary>
public static class ScorecardController
{
    private static bool showAdAfterTurn;

    /// <summary>
    /// Whether the scorecard shows an ad once the turn is over; each hole starts without one.
    /// </summary>
    public static void ShouldShowAdAfterTurn(bool showAd)
    {
        showAdAfterTurn = showAd;
    }
}
