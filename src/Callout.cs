using UnityEngine;

/// <summary>
/// Spawns callouts: short messages that pop up in play (all tokens of a colour collected, a
/// power-up used). The callout comes from the pool where its prefab places it, and recycles
/// itself.
/// </summary>
public static class Callout
{
    public static void SpawnCallout(GameObject calloutPrefab)
    {
        // A token or power-up without a callout shows none.
        if (calloutPrefab == null)
        {
            return;
        }
        ObjectPoolManager.InstantiatePooled(calloutPrefab, calloutPrefab.transform.position, calloutPrefab.transform.rotation);
    }
}
