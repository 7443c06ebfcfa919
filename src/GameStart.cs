using Cymetec;

/// <summary>
/// Analytics event sent when a game's course is chosen. The properties are kept in the event's
/// arguments.
/// </summary>
public class GameStart : AnalyticsEvent
{
    public override string Name()
    {
        return "GameStart";
    }

    public string CourseSelected
    {
        get { return GetStringArgument("CourseSelected"); }
        set { SetStringArgument("CourseSelected", value); }
    }

    public string StartContext
    {
        get { return GetStringArgument("StartContext"); }
        set { SetStringArgument("StartContext", value); }
    }

    public string Player2
    {
        get { return GetStringArgument("Player2"); }
        set { SetStringArgument("Player2", value); }
    }

    public int CoinsSpent
    {
        get { return GetIntArgument("CoinsSpent"); }
        set { SetIntArgument("CoinsSpent", value); }
    }
}
