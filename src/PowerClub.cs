/// <summary>
/// The power-club powerup. Its prices and per-hole limit come from the host's game settings,
/// like Mulligan's.
/// </summary>
public class PowerClub : Powerup
{
    public static int CLUB_PER_HOLE_LIMIT;
    public static int CoinsToUseChipper;
    public static int CoinsToUsePower;
    public static int CoinsToUseLaser;
}
