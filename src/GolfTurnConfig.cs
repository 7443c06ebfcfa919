using System.Collections.Generic;
using Cymetec;

/// <summary>
/// The game's turn config: players, the course and its holes, and the host's game settings.
/// </summary>
public class GolfTurnConfig : Bridge.TurnConfig
{
    public List<GolfPlayer> Players = new List<GolfPlayer>();
    public List<GolfPlayer> AllPlayers = new List<GolfPlayer>();
    public List<string> CourseHoles = new List<string>();
    public int CourseID;
    public int GameCreatingAppVersion;
    public GameSettings GameSettings;

    public GolfTurnConfig()
    {
    }

    public GolfPlayer CurrentPlayer
    {
        get { return null; } // TODO(skeleton)
    }

    public GolfPlayer OtherPlayer
    {
        get { return null; } // TODO(skeleton)
    }

    public int NumPlayers
    {
        get { return 0; } // TODO(skeleton)
    }

    public int NumHoles
    {
        get { return 0; } // TODO(skeleton)
    }

    public override List<Player> GetPlayers()
    {
        return new List<Player>(); // TODO(skeleton)
    }

    public int GetCourseIDCount()
    {
        return 0; // TODO(skeleton)
    }

    public CourseData.CourseID GetCourseIdForIndex(int index)
    {
        return CourseData.CourseID.NotSet; // TODO(skeleton)
    }

    public int GetCourseGreenFeeForCourseId(int courseId)
    {
        return 0; // TODO(skeleton)
    }

    public bool GetCourseUnlockStatusForCourseId(int courseId)
    {
        return false; // TODO(skeleton)
    }

    public bool GetCourseRandomizeHolesForCourseId(int courseId)
    {
        return false; // TODO(skeleton)
    }

    public int GetHolePickupCountForIndex(int holeIndex)
    {
        return 0; // TODO(skeleton)
    }

    public int GetHolePickupValueForIndex(int holeIndex)
    {
        return 0; // TODO(skeleton)
    }
}
