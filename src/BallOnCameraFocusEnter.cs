/*
 * Keeps the main camera's focus-trigger list matched to the camera focus triggers the ball is
 * inside, with no duplicates, and has the camera parameters recompute after each enter or exit.
 */
using UnityEngine;

public class BallOnCameraFocusEnter : MonoBehaviour
{
	private CameraControlParameters cameraParameters;
	
	void Awake()
	{
		InitialisationController.RegisterPostLoadMessageObject(OnPostLoad);
	}
	
	void OnDestroy()
	{
		InitialisationController.UnregisterPostLoadMessageObject(OnPostLoad);
	}
	
	/// <summary>
	/// Focus messages depend on this lookup, which runs once loading has finished.
	/// </summary>
	void OnPostLoad()
	{
		cameraParameters = Camera.main.GetComponent<CameraControlParameters>();
	}
	
	void        OnCameraFocusEnter(CameraFocusTrigger cameraFocus)
	{
		if(cameraParameters.FocusTriggers.Contains(cameraFocus) == false)
		{
			cameraParameters.FocusTriggers.Add(cameraFocus);
		}
		cameraParameters.SetChangingFocusValues();
	}
	
	void        OnCameraFocusExit(CameraFocusTrigger cameraFocus)
	{
		if(cameraParameters.FocusTriggers.Contains(cameraFocus) == true)
		{
			cameraParameters.FocusTriggers.Remove(cameraFocus);
		}
		cameraParameters.SetChangingFocusValues();
	}
}
