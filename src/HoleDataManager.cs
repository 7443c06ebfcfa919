/// <summary>
/// Finds a hole's data by its scene name.
/// </summary>
public static class HoleDataManager
{
    public static HoleData GetCurrentHoleData()
    {
        return null; // TODO(skeleton)
    }

    public static HoleData GetHoleDataForSceneName(string sceneName)
    {
        return null; // TODO(skeleton)
    }

    public static bool HasHoleDataForSceneName(string sceneName)
    {
        return false; // TODO(skeleton)
    }
}
