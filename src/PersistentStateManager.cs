using System.Collections.Generic;

/// <summary>
/// Saves the state changes of the hole's objects (PersistentState) on the hole being played, and
/// restores them when a saved hole is played on: each object gets back the state saved on the
/// hole, or its first state (0) if it did not change there. Replays save nothing.
/// </summary>
public static class PersistentStateManager
{
    private static List<PersistentState> states = new List<PersistentState>();

    public static void Register(PersistentState state)
    {
        states.Add(state);
    }

    public static void Unregister(PersistentState state)
    {
        states.Remove(state);
    }

    public static void SaveStateChange(PersistentState state, int value)
    {
        GameState gameState = GolfFlowController.GetGameState();
        if (gameState == null || gameState.State.LatestHole == null || TurnReplayer.IsFullReplayRunning())
        {
            return;
        }
        gameState.State.LatestHole.persistentStates[state.Path] = value;
    }

    public static void RestoreStateForHole(GolfHole hole)
    {
        for (int i = 0; i < states.Count; i++)
        {
            int value = 0;
            hole.persistentStates.TryGetValue(states[i].Path, out value);
            states[i].SetState(value);
        }
    }
}
