using UnityEngine;

/// <summary>
/// Spawns the ball's trail from trailPrefab, following this object, and ends or removes it. An
/// ended trail is left where it is to fade out over its TrailRenderer's time; a killed trail is
/// removed at once. With no trailPrefab there is no trail.
/// </summary>
public class TrailManager : MonoBehaviour
{
    public GameObject trailPrefab;

    private GameObject currentTrail;

    /// <summary>
    /// Ends the running trail first, so a new prefab takes over from where the old one stops.
    /// </summary>
    public void StartNewTrail()
    {
        EndTrail();

        if (trailPrefab != null)
        {
            currentTrail = ObjectPoolManager.InstantiatePooled(trailPrefab, transform.position, transform.rotation);
            currentTrail.transform.parent = transform;
        }
    }

    public void EndTrail()
    {
        if (currentTrail != null)
        {
            currentTrail.transform.parent = null;
            TrailRenderer trailRenderer = currentTrail.GetComponent<TrailRenderer>();
            ObjectPoolManager.DestroyPooled(currentTrail, trailRenderer != null ? trailRenderer.time : 0.0f);
            currentTrail = null;
        }
    }

    public void KillTrail()
    {
        if (currentTrail != null)
        {
            ObjectPoolManager.DestroyPooled(currentTrail);
            currentTrail = null;
        }
    }

    public bool HasTrail()
    {
        return currentTrail != null;
    }
}
