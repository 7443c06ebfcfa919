/// <summary>
/// The club a swing is taken with: the ordinary club, or the power club the golfer was given
/// for the next shot.
/// </summary>
[System.Serializable]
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
