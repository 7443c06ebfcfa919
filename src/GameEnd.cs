/*
 * Describes the end of a game as an analytics event named GameEnd. Each property is a typed view
 * over one argument keyed by the property's own name, read and written through the base class's
 * string and int argument accessors.
 */
using Cymetec;

/// <summary>
/// Analytics event sent when a game ends. The properties are kept in the event's arguments.
/// </summary>
public class GameEnd : AnalyticsEvent
{
    public override string Name()
    {
        // Each event subclass overrides Name; this string names the event apart from its
        // arguments.
        return "GameEnd";
    }

    public string GameId
    {
        get { return GetStringArgument("GameId"); }
        // The key string, not the property name, is what is stored, so renaming only the property
        // keeps the old key.
        set { SetStringArgument("GameId", value); }
    }

    public string Course
    {
        get { return GetStringArgument("Course"); }
        set { SetStringArgument("Course", value); }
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

    /// <summary>
    /// Score and strokes are two separate arguments per player, so setting one leaves the other as
    /// it was.
    /// </summary>
    public int Player1Score
    {
        get { return GetIntArgument("Player1Score"); }
        set { SetIntArgument("Player1Score", value); }
    }

    public int Player1Strokes
    {
        get { return GetIntArgument("Player1Strokes"); }
        set { SetIntArgument("Player1Strokes", value); }
    }

    public int Player2Score
    {
        get { return GetIntArgument("Player2Score"); }
        set { SetIntArgument("Player2Score", value); }
    }

    public int Player2Strokes
    {
        get { return GetIntArgument("Player2Strokes"); }
        set { SetIntArgument("Player2Strokes", value); }
    }

    public int MulligansUsed
    {
        get { return GetIntArgument("MulligansUsed"); }
        set { SetIntArgument("MulligansUsed", value); }
    }

    public int AnotherPlayerMulligansUsed
    {
        get { return GetIntArgument("AnotherPlayerMulligansUsed"); }
        set { SetIntArgument("AnotherPlayerMulligansUsed", value); }
    }
}
