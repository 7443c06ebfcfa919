using UnityEngine;

/// <summary>
/// One recorded shot of a hole: when and where it was taken, how the ball was hit, and whether a
/// mulligan undid it.
/// </summary>
public class GolfShot
{
    public float TimeStamp;
    public Vector3 Position;
    public Vector3 HitForce;
    public float BonusPowerTime;
    public Club.PowerClub PowerClub;
    public bool IsMulligan;
}
