using Cymetec;

/// <summary>
/// Analytics event sent when a game ends. The properties are kept in the event's arguments.
/// </summary>
public class GameEnd : AnalyticsEvent
{
    public string Course;
    public int Player1Score;
    public int Player1Strokes;
    public int Player2Score;
    public int Player2Strokes;
    public int MulligansUsed;
    public int AnotherPlayerMulligansUsed;

    public override string Name()
    {
        return "GameEnd";
    }

    public string GameId
    {
        get { return GetStringArgument("GameId"); }
        set { SetStringArgument("GameId", value); }
    }

    public int CoinsHeldPostGame
    {
        get { return GetIntArgument("CoinsHeldPostGame"); }
        set { SetIntArgument("CoinsHeldPostGame", value); }
    }

    public int ScoreDifferential
    {
        get { return GetIntArgument("ScoreDifferential"); }
        set { SetIntArgument("ScoreDifferential", value); }
    }
}
