using UnityEngine;

/// <summary>
/// Spawns callouts: short messages that pop up in play.
/// </summary>
public static class Callout
{
    public static void SpawnCallout(GameObject calloutPrefab)
    {
        // TODO(skeleton)
    }
}
