using UnityEngine;

/// <summary>
/// The golfer's swing control (tag Constants.Tags.GolfSwingInput): turns the player's swipe into
/// a shot with the selected club.
/// </summary>
public class GolfSwingInput : MonoBehaviour
{
    public Club club;

    public static bool IsTakingShot()
    {
        return false; // TODO(skeleton)
    }

    public void Disable()
    {
        // TODO(skeleton)
    }

    public void ResetGolfInput()
    {
        // TODO(skeleton)
    }
}
