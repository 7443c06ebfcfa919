/*
 * Sets the camera's field of view and orthographic size from curves keyed on its aspect ratio, in
 * edit mode and at runtime. It reapplies only when the aspect moves by more than 0.01, and on
 * iPhone players it applies once and then disables itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AspectToFOV : MonoBehaviour 
{
	public AnimationCurve aspectToFOV;
	public AnimationCurve aspectToSize;
	float lastAspect = 0.0f;

	public bool autoDisable = true;

	public void SetValues()
	{
		if (lastAspect <= camera.aspect + 0.01f && lastAspect >= camera.aspect - 0.01f) return;

		lastAspect = camera.aspect;

		if (aspectToFOV != null)
		{
			camera.fieldOfView = aspectToFOV.Evaluate(lastAspect);
		}
		
		if (aspectToSize != null)
		{
			camera.orthographicSize = aspectToSize.Evaluate(lastAspect);
		}
	}
	
	void Start()
	{
		SetValues();
		if (Application.isPlaying && !Application.isEditor && autoDisable && Application.platform == RuntimePlatform.IPhonePlayer)
		{
			enabled = false;
		}
	}

	void OnApplicationFocus(bool focus)
	{
		// Clears lastAspect so the next SetValues call reapplies the curves.
		lastAspect = 0.0f;
	}

	void Update()
	{
		SetValues();
	}
}
