/// <summary>
/// One course's settings (element of GameSettings.Courses), by course id.
/// </summary>
public class CoursesEntry
{
    public int ID;
    public bool Unlocked;
    public int GreenFee;
    public bool RandomizeHoles;
}
