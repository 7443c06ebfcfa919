/// <summary>
/// One hole's coin pickups (element of GameSettings.Holes).
/// </summary>
public class HolesEntry
{
    public int CoinPickupCount;
}
