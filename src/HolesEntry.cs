/// <summary>
/// One hole's coin pickups (element of GameSettings.Holes): how many and what each is worth.
/// </summary>
public class HolesEntry
{
    public int CoinPickupCount;
    public int CoinPickupValue;
}
