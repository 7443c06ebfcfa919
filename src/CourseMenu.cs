using UnityEngine;

/// <summary>
/// The course selection menu; Instance is the one in the loaded scene, or null.
/// </summary>
public class CourseMenu : MonoBehaviour
{
    public static CourseMenu Instance;

    public static void SetLastCourseSelected(CourseData courseData)
    {
        // TODO(skeleton)
    }

    public void UpdateCourseSelectionMenu()
    {
        // TODO(skeleton)
    }
}
