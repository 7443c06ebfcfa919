/*
 * Shows a banner message shortly after Show is called, unless the tutorial has disabled level
 * banners.
 */
using UnityEngine;

public class HUDMessage : MonoBehaviour
{
	public RecycleOnNewTouch recycleOnNewTouch;
    
	/// <summary>
	/// The message activates 0.05 seconds after the call. When banners are disabled the recycler is
	/// turned off and nothing shows.
	/// </summary>
	public void Show()
	{
		if(!TutorialActivator.IsLevelBannerDisabled())
		{
			this.recycleOnNewTouch.enabled = true;
		
			// Need to display this all on the next tick :(.
			Invoke("DelayedShowMessage", 0.05f);
		}
		else
		{
			this.recycleOnNewTouch.enabled = false;
		}
	}

	void DelayedShowMessage()
	{
		recycleOnNewTouch.gameObject.SetActiveRecursivelyNoAlloc(true);
		recycleOnNewTouch.OnTrigger();
	}
}
