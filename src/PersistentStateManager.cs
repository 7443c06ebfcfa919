/// <summary>
/// Restores the saved object states of a hole.
/// </summary>
public static class PersistentStateManager
{
    public static void RestoreStateForHole(GolfHole hole)
    {
        // TODO(skeleton)
    }
}
