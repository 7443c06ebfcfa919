using System.Collections.Generic;
using Cymetec.V4;

/// <summary>
/// The game's side of achievements: awards metric progress for the current game through the
/// achievements manager and asks for the summary. The mini goals are the achievements of the last
/// summary; a goal counts as achieved when the host reports one completed after the summary was
/// asked for.
/// </summary>
public static class AchievementHelper
{
    private static bool listening;
    private static List<Achievement> summary = new List<Achievement>();
    private static bool goalAchieved;

    /// <summary>
    /// Awards nothing while a full replay runs, so a replayed hole does not count twice.
    /// </summary>
    public static void AwardAchievement(string metric, int quantity)
    {
        if (TurnReplayer.IsFullReplayRunning())
        {
            return;
        }

        TrackProgress(metric, quantity);
    }

    /// <summary>
    /// For metrics that only a replay earns, such as watching one.
    /// </summary>
    public static void AwardAchievementInReplay(string metric, int quantity)
    {
        TrackProgress(metric, quantity);
    }

    public static void RequestSummary()
    {
        goalAchieved = false;
        GetManager().RequestSummary();
    }

    public static bool AreMinigoalsActivated()
    {
        GetManager();
        return summary.Count > 0;
    }

    public static bool HasAchievedGoal()
    {
        GetManager();
        return goalAchieved;
    }

    static void TrackProgress(string metric, int quantity)
    {
        GetManager().TrackProgress(GolfFlowController.GetGameState().Config.GameId, metric, quantity);
    }

    /// <summary>
    /// The manager's events are listened to from the first use on.
    /// </summary>
    static AchievementsManager GetManager()
    {
        AchievementsManager manager = AchievementsManager.SharedManager();
        if (!listening)
        {
            listening = true;
            manager.OnAchievementsSummaryUpdated += OnAchievementsSummaryUpdated;
            manager.OnAchievementCompleted += OnAchievementCompleted;
        }
        return manager;
    }

    static void OnAchievementsSummaryUpdated(List<Achievement> achievements)
    {
        summary = achievements;
    }

    static void OnAchievementCompleted(Achievement achievement)
    {
        goalAchieved = true;
    }
}
