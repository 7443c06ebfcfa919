using UnityEngine;

/// <summary>
/// The course info screen shown before a game's first hole.
/// </summary>
public class CourseInfoMenu : MonoBehaviour
{
    public void DisplayCourseInfo(CourseData courseData)
    {
        // TODO(skeleton)
    }
}
