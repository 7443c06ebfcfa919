/*
 * Shows a tutorial popup when transitioned on and hides it when transitioned off; both are skipped
 * while the flag is set and the tutorial big win replaces the score.
 */
using UnityEngine;

public class ShowPopupOnMenu : MonoBehaviour
{
	public TutorialMessageParameters popup;
	public bool disableWhenTutorialWinIsEnabled = true;

	public void OnTransitionOn()
	{
		if(disableWhenTutorialWinIsEnabled && TutorialActivator.ShowTutorialBigWinInsteadOfScore())
		{
			return;
		}

		TutorialMessageManager.ShowMessage(popup);
	}

	public void OnTransitionOff()
	{
		if(disableWhenTutorialWinIsEnabled && TutorialActivator.ShowTutorialBigWinInsteadOfScore())
		{
			return;
		}

		TutorialMessageManager.HideMessage(popup);
	}
}
