using UnityEngine;

/// <summary>
/// Spawns the ball's trail from trailPrefab and ends or removes it.
/// </summary>
public class TrailManager : MonoBehaviour
{
    public GameObject trailPrefab;

    public void StartNewTrail()
    {
        // TODO(skeleton)
    }

    public void EndTrail()
    {
        // TODO(skeleton)
    }

    public void KillTrail()
    {
        // TODO(skeleton)
    }

    public bool HasTrail()
    {
        return false; // TODO(skeleton)
    }
}
