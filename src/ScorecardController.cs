/// <summary>
/// The scorecard screens' controller.
/// </summary>
public static class ScorecardController
{
    public static void ShouldShowAdAfterTurn(bool showAd)
    {
        // TODO(skeleton)
    }
}
