using System.Collections.Generic;

/// <summary>
/// The host's game settings: power-up prices and limits, each hole's coin pickups and each
/// course's lock state, green fee and hole order. Lists the host leaves out stay empty.
/// </summary>
public class GameSettings
{
    public List<PowerUpSettings> PowerUps = new List<PowerUpSettings>();
    public List<HolesEntry> Holes = new List<HolesEntry>();
    public List<CoursesEntry> Courses = new List<CoursesEntry>();
}
