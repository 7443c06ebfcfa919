/// <summary>
/// The club a swing is taken with.
/// </summary>
public class Club
{
    /// <summary>
    /// None is the ordinary club; the others are the power clubs sold in PowerClub.
    /// </summary>
    public enum PowerClub
    {
        None,
        Chipper,
        Power,
        Laser
    }

    public PowerClub powerClub;
}
