/// <summary>
/// Applies a course's theme and knows the default one.
/// </summary>
public static class ThemeManager
{
    public static void ApplyTheme(CourseData courseData, bool canUseHoleTheme)
    {
        // TODO(skeleton)
    }

    public static Theme GetDefaultTheme()
    {
        return null; // TODO(skeleton)
    }
}
