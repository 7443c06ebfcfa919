using UnityEngine;

/// <summary>
/// Lets a menu handle the device's back button: the press is passed to the menu's components as
/// BackButtonPressed.
/// </summary>
public class BackButtonHandler : MonoBehaviour
{
	/// <summary>
	/// Returns whether the press was handled; if not, the game is interrupted and dismissed. A
	/// disabled handler lets the press through.
	/// </summary>
	public bool HandleBackButtonPressed()
	{
		if (!enabled)
		{
			return false;
		}
		BroadcastMessage("BackButtonPressed", SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
