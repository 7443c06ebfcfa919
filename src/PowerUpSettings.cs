/// <summary>
/// One power-up's price and per-hole limit (element of GameSettings.PowerUps).
/// </summary>
public class PowerUpSettings
{
    public int Cost;
    public int UsePerHole;
}
