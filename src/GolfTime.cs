using UnityEngine;

/// <summary>
/// The hole's clock that shot time stamps and hole durations are measured in. It runs on fixed
/// (physics) time, so it stops while the game is paused. A new hole starts it from 0, and a
/// restored turn sets it back to the time the turn was saved at.
/// </summary>
public static class GolfTime
{
    private static float startFixedTime = 0.0f;

    public static float GetFixedGolfTime()
    {
        return Time.fixedTime - startFixedTime;
    }

    public static void SetFixedGolfTime(float time)
    {
        startFixedTime = Time.fixedTime - time;
    }
}
