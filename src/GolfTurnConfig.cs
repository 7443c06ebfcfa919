using System.Collections.Generic;
using Cymetec;

/// <summary>
/// The game's turn config: players, the course and its holes, and the host's game settings.
/// Expanded from OptimizedTurnConfig, whose PersistedGameState holds the settings and course and
/// whose players' PersistedPlayerState holds their scorecards.
/// </summary>
public class GolfTurnConfig : Bridge.TurnConfig
{
    // Players leaves out the empty seat (player id "0", a tournament's placeholder opponent);
    // AllPlayers keeps every seat in the host's order.
    public List<GolfPlayer> Players = new List<GolfPlayer>();
    public List<GolfPlayer> AllPlayers = new List<GolfPlayer>();
    public List<string> CourseHoles = new List<string>();
    public int CourseID;
    public int GameCreatingAppVersion;
    public GameSettings GameSettings = new GameSettings();

    public GolfTurnConfig()
    {
    }

    public GolfTurnConfig(OptimizedTurnConfig config) : base(config)
    {
        PersistedGameState gameState = GolfBridgeData.ReadPersisted<PersistedGameState>(config.PersistedGameState);
        this.GameSettings = gameState.GameSettings;
        this.CourseID = gameState.CourseID;
        this.CourseHoles = gameState.CourseHoles;
        this.GameCreatingAppVersion = gameState.GameCreatingAppVersion;

        for (int i = 0; i < config.Players.Count; i++)
        {
            GolfPlayer golfPlayer = new GolfPlayer(config.Players[i]);
            AllPlayers.Add(golfPlayer);
            if (golfPlayer.PlayerId != PlayerIDStrings.INVALID_PLAYER_ID)
            {
                Players.Add(golfPlayer);
            }
        }
    }

    /// <summary>
    /// The first player whose turn it is, or null.
    /// </summary>
    public GolfPlayer CurrentPlayer
    {
        get
        {
            for (int i = 0; i < Players.Count; i++)
            {
                if (Players[i].IsPlayersTurn)
                {
                    return Players[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The first player other than the current one; null in a one-player game.
    /// </summary>
    public GolfPlayer OtherPlayer
    {
        get
        {
            GolfPlayer currentPlayer = CurrentPlayer;
            for (int i = 0; i < Players.Count; i++)
            {
                if (Players[i] != currentPlayer)
                {
                    return Players[i];
                }
            }
            return null;
        }
    }

    public int NumPlayers
    {
        get { return Players.Count; }
    }

    public int NumHoles
    {
        get { return CourseHoles.Count; }
    }

    /// <summary>
    /// Every seat, the empty one included, so a player's index matches the avatar index.
    /// </summary>
    public override List<Player> GetPlayers()
    {
        return new List<Player>(AllPlayers);
    }

    public int GetCourseIDCount()
    {
        return GameSettings.Courses.Count;
    }

    public CourseData.CourseID GetCourseIdForIndex(int index)
    {
        return (CourseData.CourseID)GameSettings.Courses[index].ID;
    }

    // A course the settings do not list has no fee, is locked and keeps its holes in order.
    public int GetCourseGreenFeeForCourseId(int courseId)
    {
        CoursesEntry course = GetCourse(courseId);
        return (course != null) ? course.GreenFee : 0;
    }

    public bool GetCourseUnlockStatusForCourseId(int courseId)
    {
        CoursesEntry course = GetCourse(courseId);
        return (course != null) && course.Unlocked;
    }

    public bool GetCourseRandomizeHolesForCourseId(int courseId)
    {
        CoursesEntry course = GetCourse(courseId);
        return (course != null) && course.RandomizeHoles;
    }

    // A hole index outside the settings' hole list has no coin pickups.
    public int GetHolePickupCountForIndex(int holeIndex)
    {
        HolesEntry hole = GetHole(holeIndex);
        return (hole != null) ? hole.CoinPickupCount : 0;
    }

    public int GetHolePickupValueForIndex(int holeIndex)
    {
        HolesEntry hole = GetHole(holeIndex);
        return (hole != null) ? hole.CoinPickupValue : 0;
    }

    CoursesEntry GetCourse(int courseId)
    {
        for (int i = 0; i < GameSettings.Courses.Count; i++)
        {
            if (GameSettings.Courses[i].ID == courseId)
            {
                return GameSettings.Courses[i];
            }
        }
        return null;
    }

    HolesEntry GetHole(int holeIndex)
    {
        if (holeIndex < 0 || holeIndex >= GameSettings.Holes.Count)
        {
            return null;
        }
        return GameSettings.Holes[holeIndex];
    }
}
