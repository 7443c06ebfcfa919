/*
 * Each property stores and reads one named argument of the event, through the base class's typed
 * accessors for string, int or bool. GolfTurnState keeps one HoleEnd per turn, so values set while
 * a hole is played stay on the same object until it is sent.
 */
using Cymetec;

/// <summary>
/// Analytics event sent when a hole ends. The properties are kept in the event's arguments, which
/// are what Send passes on; a bool left unset is sent as false.
/// </summary>
public class HoleEnd : AnalyticsEvent
{
    /// <summary>
    /// The name is a string literal, so renaming the class leaves the reported event name
    /// unchanged.
    /// </summary>
    public override string Name()
    {
        return "HoleEnd";
    }

    /// <summary>
    /// Each key string is written twice, once in the getter and once in the setter. Both must
    /// match, or a value that is set is not the one read back.
    /// </summary>
    public string GameId
    {
        get { return GetStringArgument("GameId"); }
        set { SetStringArgument("GameId", value); }
    }

    public string Course
    {
        get { return GetStringArgument("Course"); }
        set { SetStringArgument("Course", value); }
    }

    public string Hole
    {
        get { return GetStringArgument("Hole"); }
        set { SetStringArgument("Hole", value); }
    }

    /// <summary>
    /// HoleNumber and HoleNumberOfTurn are separate arguments. Nothing here derives one from the
    /// other, so whoever fills the event sets each one.
    /// </summary>
    public int HoleNumber
    {
        get { return GetIntArgument("HoleNumber"); }
        set { SetIntArgument("HoleNumber", value); }
    }

    public int Par
    {
        get { return GetIntArgument("Par"); }
        set { SetIntArgument("Par", value); }
    }

    public int Score
    {
        get { return GetIntArgument("Score"); }
        set { SetIntArgument("Score", value); }
    }

    public int Strokes
    {
        get { return GetIntArgument("Strokes"); }
        set { SetIntArgument("Strokes", value); }
    }

    /// <summary>
    /// DifferentialFromPar is not computed from Par and Score here. It agrees with them only if the
    /// caller sets all three consistently.
    /// </summary>
    public int DifferentialFromPar
    {
        get { return GetIntArgument("DifferentialFromPar"); }
        set { SetIntArgument("DifferentialFromPar", value); }
    }

    /// <summary>
    /// The argument is an int, so a duration measured as a float must be converted before it is
    /// set.
    /// </summary>
    public int HoleDuration
    {
        get { return GetIntArgument("HoleDuration"); }
        set { SetIntArgument("HoleDuration", value); }
    }

    /// <summary>
    /// This is stored through the bool accessors, like the Mulligan, Replay, IAP and CoinsAvailable
    /// flags, not as an int.
    /// </summary>
    public bool MultiplierActive
    {
        get { return GetBoolArgument("MultiplierActive"); }
        set { SetBoolArgument("MultiplierActive", value); }
    }

    public int ScoreDifferentialAtStart
    {
        get { return GetIntArgument("ScoreDifferentialAtStart"); }
        set { SetIntArgument("ScoreDifferentialAtStart", value); }
    }

    public int StarsCollected
    {
        get { return GetIntArgument("StarsCollected"); }
        set { SetIntArgument("StarsCollected", value); }
    }

    public int PointPickupsCollected
    {
        get { return GetIntArgument("PointPickupsCollected"); }
        set { SetIntArgument("PointPickupsCollected", value); }
    }

    public int CoinsCollected
    {
        get { return GetIntArgument("CoinsCollected"); }
        set { SetIntArgument("CoinsCollected", value); }
    }

    /// <summary>
    /// OutOfBounds is a count, stored as an int, not a yes-or-no flag.
    /// </summary>
    public int OutOfBounds
    {
        get { return GetIntArgument("OutOfBounds"); }
        set { SetIntArgument("OutOfBounds", value); }
    }

    public int PowerBallsUsed
    {
        get { return GetIntArgument("PowerBallsUsed"); }
        set { SetIntArgument("PowerBallsUsed", value); }
    }

    public int PowerBallsAvailable
    {
        get { return GetIntArgument("PowerBallsAvailable"); }
        set { SetIntArgument("PowerBallsAvailable", value); }
    }

    public int FloatersUsed
    {
        get { return GetIntArgument("FloatersUsed"); }
        set { SetIntArgument("FloatersUsed", value); }
    }

    public int MagnetsUsed
    {
        get { return GetIntArgument("MagnetsUsed"); }
        set { SetIntArgument("MagnetsUsed", value); }
    }

    public int OffRoadsUsed
    {
        get { return GetIntArgument("OffRoadsUsed"); }
        set { SetIntArgument("OffRoadsUsed", value); }
    }

    public bool MulliganFree
    {
        get { return GetBoolArgument("MulliganFree"); }
        set { SetBoolArgument("MulliganFree", value); }
    }

    public bool MulliganUsed
    {
        get { return GetBoolArgument("MulliganUsed"); }
        set { SetBoolArgument("MulliganUsed", value); }
    }

    public bool MulliganHelpShown
    {
        get { return GetBoolArgument("MulliganHelpShown"); }
        set { SetBoolArgument("MulliganHelpShown", value); }
    }

    public bool ReplayHoleUsed
    {
        get { return GetBoolArgument("ReplayHoleUsed"); }
        set { SetBoolArgument("ReplayHoleUsed", value); }
    }

    public bool PurchasedIAP
    {
        get { return GetBoolArgument("PurchasedIAP"); }
        set { SetBoolArgument("PurchasedIAP", value); }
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

    /// <summary>
    /// NewUserGame goes through the int accessors, not the bool ones. A caller must pass a number,
    /// and reads get a number back.
    /// </summary>
    public int NewUserGame
    {
        get { return GetIntArgument("NewUserGame"); }
        set { SetIntArgument("NewUserGame", value); }
    }

    /// <summary>
    /// CoinsAvailable is a bool, while CoinsHeldPreRound below is an int count. The two are set
    /// separately.
    /// </summary>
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
