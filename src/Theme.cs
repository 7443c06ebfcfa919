using UnityEngine;

/// <summary>
/// A course theme, a prefab in Resources/Themes named after its CourseData.ThemeName; ThemeManager
/// applies it. Its music plays while a course of the theme is on.
/// </summary>
public class Theme : MonoBehaviour
{
    public AudioClip musicTrack;
}
