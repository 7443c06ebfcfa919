using UnityEngine;
using System;

public class ScreenShotHelper : MonoBehaviour
{	
	// class to enable multiple captreu reolutions
	[System.Serializable]
	public class Resolutions {
		public int width;
		public int height;
		
		public Resolutions(int _width, int _height) {
			width = _width;
			height = _height;
		}
	}
	
	public Resolutions[] baseCaptureResolutions;		// resolutions to base capture from, call ForceAspectRatio with each new ratio to enable capture at less than 16:9
	/// <summary>
	/// superSizes and qualitySettings are parallel arrays. Index i of qualitySettings is used with
	/// index i of superSizes.
	/// </summary>
	public int[] 		superSizes;						// different multipliers to enable super resolution captures
	public int[] 		qualitySettings;				// with each new superSize run the appropriate quality level
	public Camera[]		uiCameras;						// camera for UI, is turned off during capture as is not required and will produce double copies of the UI for lower resolution captures
	
	/// <summary>
	/// These hold the aspect-driven camera components, so they can be refreshed for each capture
	/// resolution.
	/// </summary>
	private AspectToFOV[] cameraFovs;					// adjust fov for various ratios
	private RotationFromAspect[] rotationAspects;		// adjust the camera rotation for various ratios
	private PositionFromAspect[] positionAspects;		// adjust the camera position for various ratios
	private FollowXYZ[] followXYZ;						// allow for refires on ground etc
	
	// comands required that are only required for HG
	private PauseGameControl pauseGameConroller;
	private DeltaRealtimeUpdater realTimeUpdater;
}
