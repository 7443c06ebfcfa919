using UnityEngine;

/// <summary>
/// A course's icon on the course selection map. Tapping it focuses the map on it; a focused icon is
/// scaled up so that it shows at the same size at every zoom.
/// </summary>
public class MapIcon : MonoBehaviour
{
    public CourseData courseData;
    public TutorialMessageParameters onFocusTutorial;
    public float focusScale = 1.5f;

    private Vector3 normalScale = Vector3.one;
    private Vector3 startScale = Vector3.one;
    private Vector3 targetScale = Vector3.one;
    private float scaleTime;
    private float scaleTimer;

    void Awake()
    {
        normalScale = startScale = targetScale = transform.localScale;
    }

    /// <summary>
    /// The map camera's orthographic size grows as the map zooms out, and the focused icon with it.
    /// </summary>
    public void ScaleUp(float time, float cameraSize)
    {
        ScaleTo(normalScale * focusScale * cameraSize, time);
    }

    public void ScaleDown(float time)
    {
        ScaleTo(normalScale, time);
    }

    private void ScaleTo(Vector3 scale, float time)
    {
        startScale = transform.localScale;
        targetScale = scale;
        scaleTime = scaleTimer = time;
        if (time <= 0f)
        {
            transform.localScale = scale;
        }
    }

    void Update()
    {
        if (scaleTimer > 0f)
        {
            scaleTimer -= Time.deltaTime;
            transform.localScale = Vector3.Lerp(targetScale, startScale, Mathf.SmoothStep(0f, 1f, scaleTimer / scaleTime));
        }
    }

    /// <summary>
    /// The icon's UIElement passes its tap on.
    /// </summary>
    void OnInputTapped(UIElementInputData inputData)
    {
        CourseSelectMap map = gameObject.GetComponentInParents<CourseSelectMap>();
        if (map != null)
        {
            map.FocusOnCourseIcon(this);
        }
    }
}
