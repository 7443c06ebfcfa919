using UnityEngine;

/// <summary>
/// The course info screen shown before a game's first hole: the course's name.
/// </summary>
public class CourseInfoMenu : MonoBehaviour
{
    public TextMesh courseNameText;

    public void DisplayCourseInfo(CourseData courseData)
    {
        courseNameText.text = courseData.courseName;
    }
}
