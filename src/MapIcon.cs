using UnityEngine;

/// <summary>
/// A course's icon on the course selection map.
/// </summary>
public class MapIcon : MonoBehaviour
{
    public CourseData courseData;
    public TutorialMessageParameters onFocusTutorial;

    public void ScaleUp(float time, float cameraSize)
    {
        // TODO(skeleton)
    }

    public void ScaleDown(float time)
    {
        // TODO(skeleton)
    }
}
