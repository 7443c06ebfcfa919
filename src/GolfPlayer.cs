using Cymetec;

/// <summary>
/// A bridge player with the scorecard of the holes already played. On the wire the scorecard is
/// the player's PersistedPlayerState.
/// </summary>
public class GolfPlayer : Player
{
    public ScoreCard ScoreCard = new ScoreCard();

    public GolfPlayer(OptimizedPlayer player) : base(player)
    {
        ScoreCard = GolfBridgeData.ReadPersisted<ScoreCard>(player.PersistedPlayerState);
    }
}
