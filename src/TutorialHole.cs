using Cymetec;

/// <summary>
/// Analytics event sent when a tutorial hole ends. Each tutorial hole is its own event, named by
/// the hole's number ("TutorialHole1").
/// </summary>
public class TutorialHole : AnalyticsEvent
{
    private int holeNumber;

    public TutorialHole(int holeNumber)
    {
        this.holeNumber = holeNumber;
    }

    public override string Name()
    {
        return "TutorialHole" + holeNumber;
    }

    public int Strokes
    {
        get { return GetIntArgument("Strokes"); }
        set { SetIntArgument("Strokes", value); }
    }

    public int Duration
    {
        get { return GetIntArgument("Duration"); }
        set { SetIntArgument("Duration", value); }
    }
}
