using UnityEngine;

/// <summary>
/// Applies a course's theme (its music) and knows the default one, Resources/Themes/DefaultTheme.
/// </summary>
public static class ThemeManager
{
    private static Theme defaultTheme;
    private static Theme appliedTheme;

    /// <summary>
    /// A course without a theme of its own gets the default one. Applying the theme already on
    /// changes nothing, so the music goes on across the holes of a course.
    /// </summary>
    public static void ApplyTheme(CourseData courseData, bool canUseHoleTheme)
    {
        Theme theme = CourseDataManager.GetThemeForCourseData(courseData, canUseHoleTheme);
        if (theme == null)
        {
            theme = GetDefaultTheme();
        }
        if (theme == null || theme == appliedTheme)
        {
            return;
        }
        appliedTheme = theme;

        MusicController musicController = Object.FindObjectOfType<MusicController>();
        if (musicController != null && theme.musicTrack != null)
        {
            musicController.SetDefaultTrack(theme.musicTrack);
            musicController.FadeInDefaultTrack();
        }
    }

    public static Theme GetDefaultTheme()
    {
        if (defaultTheme == null)
        {
            GameObject themeGO = Resources.Load(Constants.ResourceFolders.Themes + "/" + Constants.Themes.DefaultTheme) as GameObject;
            if (themeGO != null)
            {
                defaultTheme = themeGO.GetComponent<Theme>();
            }
        }
        return defaultTheme;
    }
}
