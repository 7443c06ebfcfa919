using System.Collections.Generic;

/// <summary>
/// What the host keeps for a game from turn to turn (OptimizedTurnConfig.PersistedGameState): its
/// settings and the course chosen on the first turn. LocalPlay copies GameStateCopy's fields over
/// these by name and type.
/// </summary>
public class PersistedGameState
{
    public GameSettings GameSettings = new GameSettings();
    public int CourseID;
    public List<string> CourseHoles = new List<string>();
    public int GameCreatingAppVersion;

    public PersistedGameState()
    {
    }

    public PersistedGameState(GolfTurnConfig config)
    {
        GameSettings = config.GameSettings;
        CourseID = config.CourseID;
        CourseHoles = config.CourseHoles;
        GameCreatingAppVersion = config.GameCreatingAppVersion;
    }
}
