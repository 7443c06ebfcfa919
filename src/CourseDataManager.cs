/*
 * Registry of CourseData components, filled in Awake from the inspector's dataObjects into static
 * collections that all lookups share. Lookups for an unknown or unset ID fall back to
 * defaultCourseData, and the locked and unlocked lists call GetLockState on every course each
 * time.
 */
using System.Collections.Generic;
using UnityEngine;

public class CourseDataManager : MonoBehaviour
{
    /// <summary>
    /// Set by the most recent Awake; the static collections do not depend on it, but the
    /// default-course fallbacks do.
    /// </summary>
    private static CourseDataManager instance;

    public CourseData defaultCourseData;
    public CourseData[] dataObjects;

    /// <summary>
    /// Static, so these outlive any single manager; each Awake appends to them without clearing,
    /// and courseData keeps inspector order.
    /// </summary>
    private static List<CourseData> courseData = new List<CourseData>(10);
    private static Dictionary<CourseData.CourseID, CourseData> courseIDToCourseDataMap = new Dictionary<CourseData.CourseID, CourseData>(10);

    public static CourseData GetDefaultCourseData()
    {
        if (instance == null)
        {
            return null;
        }

        return instance.defaultCourseData;
    }

    void Awake()
    {
        instance = this;

        for (int i = 0; i < dataObjects.Length; ++i)
        {
            if (dataObjects[i] != null)
            {
                courseData.Add(dataObjects[i]);

                // With a duplicate courseID the first entry keeps the map slot and an error is
                // logged, but the duplicate is still added to courseData.
                if (!courseIDToCourseDataMap.ContainsKey(dataObjects[i].courseID))
                    courseIDToCourseDataMap.Add(dataObjects[i].courseID, dataObjects[i]);
                else
                    Debug.LogError("CourseDataManager.Awake(): Two courses have the same courseID. " + dataObjects[i].courseID);
            }
        }
    }

    public static List<CourseData> GetMenuCourses()
    {
        List<CourseData> returnData = new List<CourseData>();
        for (int i = 0; i < courseData.Count; ++i)
        {
            if (courseData[i].includeInCourseMenu)
            {
                returnData.Add(courseData[i]);
            }
        }
        return returnData;
    }

    /// <summary>
    /// Courses in CoinsToPlay count as unlocked here, since only Locked is excluded.
    /// </summary>
    public static List<CourseData> GetUnlockedCourses()
    {
        List<CourseData> returnData = new List<CourseData>();
        for (int i = 0; i < courseData.Count; ++i)
        {
            if (courseData[i].GetLockState() != CourseData.LockState.Locked)
            {
                returnData.Add(courseData[i]);
            }
        }
        return returnData;
    }

    public static List<CourseData> GetLockedCourses()
    {
        List<CourseData> returnData = new List<CourseData>();
        for (int i = 0; i < courseData.Count; ++i)
        {
            if (courseData[i].GetLockState() == CourseData.LockState.Locked)
            {
                returnData.Add(courseData[i]);
            }
        }
        return returnData;
    }

    /// <summary>
    /// Returns the live static list, not a copy, so changes made by a caller alter what every other
    /// method sees.
    /// </summary>
    public static List<CourseData> GetAllCourses()
    {
        return courseData;
    }

    public static CourseData GetTestCourse()
    {
        return instance.defaultCourseData;
    }

    public static Theme GetThemeForCourseData(CourseData data, bool canUseHoleTheme)
    {
        if (data != null)
        {
            return data.GetTheme(canUseHoleTheme);
        }
        return null;
    }

    public static bool HasCourseData(CourseData.CourseID courseID)
    {
        return courseIDToCourseDataMap.ContainsKey(courseID);
    }

    public static CourseData GetCourseDataForCourseID(CourseData.CourseID courseID)
    {
        // Outside the editor, NotSet logs the call stack and returns the default course; in the
        // editor it falls through to the normal lookup.
        if (courseID == CourseData.CourseID.NotSet && !Application.isEditor)
        {
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(true);

            Debug.LogError("CourseDataManager.GetCourseDataForCourseID(): " + stackTrace.ToString());
            return instance.defaultCourseData;
        }

        if (courseIDToCourseDataMap.ContainsKey(courseID))
            return courseIDToCourseDataMap[courseID];
        else
            Debug.LogWarning("CourseDataManager.GetCourseDataForCourseID(): courseID does not exist in courseData: " + courseID);

        // An unknown ID logs a warning and gets the default course, or null when no manager has
        // woken.
        if (instance != null)
        {
            return instance.defaultCourseData;
        }

        return null;
    }
}
