using System.Collections.Generic;

/// <summary>
/// Finds a hole's data by its scene name among the holes of the courses CourseDataManager holds.
/// An alternate scene (name plus the _Alt postfix) has the data of its hole when that hole has an
/// alternate.
/// </summary>
public static class HoleDataManager
{
    public static HoleData GetCurrentHoleData()
    {
        return GetHoleDataForSceneName(GolfFlowController.GetLoadedLevelName());
    }

    /// <summary>
    /// Null when no course has a hole for the scene.
    /// </summary>
    public static HoleData GetHoleDataForSceneName(string sceneName)
    {
        List<CourseData> courses = CourseDataManager.GetAllCourses();
        for (int i = 0; i < courses.Count; ++i)
        {
            for (int j = 0; j < courses[i].holeList.Length; ++j)
            {
                HoleData holeData = courses[i].holeList[j];
                if (holeData.sceneName == sceneName || (holeData.hasAlt && holeData.sceneName + Constants.CourseIDs.AltPostfix == sceneName))
                {
                    return holeData;
                }
            }
        }
        return null;
    }

    public static bool HasHoleDataForSceneName(string sceneName)
    {
        return GetHoleDataForSceneName(sceneName) != null;
    }
}
