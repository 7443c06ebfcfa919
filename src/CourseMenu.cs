using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The course selection menu in MenuScene: puts an icon for each course of the menu on the course
/// map at its course's locator, and brings the last course played back into focus. Instance is the
/// one in the loaded scene, or null.
/// </summary>
public class CourseMenu : MonoBehaviour
{
    public static CourseMenu Instance;

    private static CourseData lastCourseSelected;

    public CourseSelectMap courseSelectMap;
    public MapIcon mapIconPrefab;

    private bool mapInitialised;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public static void SetLastCourseSelected(CourseData courseData)
    {
        lastCourseSelected = courseData;
    }

    /// <summary>
    /// Locators without a course of the menu are hidden, so they widen neither the map's bounds nor
    /// take taps. Each course keeps its icon across updates.
    /// </summary>
    public void UpdateCourseSelectionMenu()
    {
        if (!mapInitialised)
        {
            mapInitialised = true;
            courseSelectMap.Initialise();
        }

        MapIconLocator[] locators = courseSelectMap.GetComponentsInChildren<MapIconLocator>(true);
        for (int i = 0; i < locators.Length; ++i)
        {
            locators[i].gameObject.SetActive(false);
        }

        MapIcon focusIcon = null;
        List<CourseData> courses = CourseDataManager.GetMenuCourses();
        for (int i = 0; i < courses.Count; ++i)
        {
            MapIconLocator locator = courseSelectMap.GetPositionForCourse(courses[i]);
            if (locator == null)
            {
                continue;
            }
            locator.gameObject.SetActive(true);

            MapIcon icon = locator.GetComponentInChildren<MapIcon>();
            if (icon == null)
            {
                GameObject iconObject = Object.Instantiate(mapIconPrefab.gameObject, locator.transform.position, locator.transform.rotation) as GameObject;
                iconObject.transform.parent = locator.transform;
                icon = iconObject.GetComponent<MapIcon>();
            }
            icon.courseData = courses[i];

            if (courses[i] == lastCourseSelected)
            {
                focusIcon = icon;
            }
        }

        courseSelectMap.SetBounds();
        if (focusIcon != null)
        {
            courseSelectMap.FocusOnCourseIcon(focusIcon);
            courseSelectMap.SetPositionOnFocusItem();
        }
        else
        {
            courseSelectMap.SetZoomedOut();
        }
    }
}
