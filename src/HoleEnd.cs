using Cymetec;

/// <summary>
/// Analytics event sent when a hole ends. The properties are kept in the event's arguments.
/// </summary>
public class HoleEnd : AnalyticsEvent
{
    public string GameId;
    public string Course;
    public string Hole;
    public int HoleNumber;
    public int Par;
    public int Score;
    public int Strokes;
    public int DifferentialFromPar;
    public int HoleDuration;
    public bool MultiplierActive;
    public int ScoreDifferentialAtStart;
    public int StarsCollected;
    public int PointPickupsCollected;
    public int CoinsCollected;
    public int OutOfBounds;
    public int PowerBallsUsed;
    public int PowerBallsAvailable;
    public int FloatersUsed;
    public int MagnetsUsed;
    public int OffRoadsUsed;
    public bool MulliganFree;
    public bool MulliganUsed;
    public bool MulliganHelpShown;
    public bool ReplayHoleUsed;
    public bool PurchasedIAP;

    public override string Name()
    {
        return "HoleEnd";
    }

    public bool PurchaseClickedIAP
    {
        get { return GetBoolArgument("PurchaseClickedIAP"); }
        set { SetBoolArgument("PurchaseClickedIAP", value); }
    }

    public int HoleNumberOfTurn
    {
        get { return GetIntArgument("HoleNumberOfTurn"); }
        set { SetIntArgument("HoleNumberOfTurn", value); }
    }

    public int NewUserGame
    {
        get { return GetIntArgument("NewUserGame"); }
        set { SetIntArgument("NewUserGame", value); }
    }

    public bool CoinsAvailable
    {
        get { return GetBoolArgument("CoinsAvailable"); }
        set { SetBoolArgument("CoinsAvailable", value); }
    }

    public int CoinsHeldPreRound
    {
        get { return GetIntArgument("CoinsHeldPreRound"); }
        set { SetIntArgument("CoinsHeldPreRound", value); }
    }
}
