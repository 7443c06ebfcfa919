using UnityEngine;

/// <summary>
/// Lets a menu handle the device's back button.
/// </summary>
public class BackButtonHandler : MonoBehaviour
{
    /// <summary>
    /// Returns whether the press was handled; if not, the game is interrupted and dismissed.
    /// </summary>
    public bool HandleBackButtonPressed()
    {
        return false; // TODO(skeleton)
    }
}
