using Cymetec;

/// <summary>
/// Analytics event sent when a tutorial hole ends.
/// </summary>
public class TutorialHole : AnalyticsEvent
{
    public int HoleNumber;
    public int Strokes;
    public int Duration;

    public TutorialHole(int holeNumber)
    {
        this.HoleNumber = holeNumber;
    }

    public override string Name()
    {
        return "TutorialHole";
    }
}
