using Cymetec;

/// <summary>
/// A bridge player with the scorecard of the holes already played.
/// </summary>
public class GolfPlayer : Player
{
    public ScoreCard ScoreCard = new ScoreCard();

    public GolfPlayer()
    {
    }
}
