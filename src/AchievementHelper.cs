/// <summary>
/// The game's side of achievements: awards metric progress and asks for the summary.
/// </summary>
public static class AchievementHelper
{
    public static void AwardAchievement(string metric, int quantity)
    {
        // TODO(skeleton)
    }

    public static void AwardAchievementInReplay(string metric, int quantity)
    {
        // TODO(skeleton)
    }

    public static void RequestSummary()
    {
        // TODO(skeleton)
    }

    public static bool AreMinigoalsActivated()
    {
        return false; // TODO(skeleton)
    }

    public static bool HasAchievedGoal()
    {
        return false; // TODO(skeleton)
    }
}
