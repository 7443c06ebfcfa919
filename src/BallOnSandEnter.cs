using UnityEngine;

/// <summary>
/// The ball's response to sand, with the trail it leaves there.
/// </summary>
public class BallOnSandEnter : MonoBehaviour
{
    public TrailManager sandTrailManager;
}
