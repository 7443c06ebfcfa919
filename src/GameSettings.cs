using System.Collections.Generic;

/// <summary>
/// The host's game settings: power-up prices and limits, and each hole's coin pickups.
/// </summary>
public class GameSettings
{
    public List<PowerUpSettings> PowerUps = new List<PowerUpSettings>();
    public List<HolesEntry> Holes = new List<HolesEntry>();
}
