/// <summary>
/// The game clock that shot time stamps and hole durations are measured in.
/// </summary>
public static class GolfTime
{
    public static float GetFixedGolfTime()
    {
        return 0f; // TODO(skeleton)
    }

    public static void SetFixedGolfTime(float time)
    {
        // TODO(skeleton)
    }
}
