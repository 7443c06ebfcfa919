/*
 * Sets this object's local rotation from the camera's aspect ratio, reading each Euler angle in
 * degrees from its own curve. It runs in edit mode too and re-evaluates every LateUpdate, but
 * changes the rotation only when the aspect differs from the last applied one.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotationFromAspect : MonoBehaviour {
	public AnimationCurve	aspectToX;
	public AnimationCurve	aspectToY;
	public AnimationCurve	aspectToZ;
	
	float lastAspect;
	
	public Camera overrideCamera; // if unspecified defaults to Main Camera
	
	bool valuesSet;
	
	public bool autoDisable = true;
	
	public void SetValues()
	{
		if( overrideCamera == null ) {
			overrideCamera = Camera.main;		
		}

		// return if no camera is present
		if( overrideCamera == null ) {
			return;
		}

			
		// do nothing if the ratio is already set
		if( valuesSet && lastAspect <= ( overrideCamera.aspect + 0.01f ) && lastAspect >= ( overrideCamera.aspect - 0.01f ) ) {
			return;
		}
		
		valuesSet = true;
		
		lastAspect = overrideCamera.aspect;
		
		// An axis whose curve is null keeps its current local Euler angle.
		Vector3 newRot = transform.localRotation.eulerAngles;
		if( aspectToX != null ) {
			newRot.x = aspectToX.Evaluate( lastAspect );
		}
		if( aspectToY != null ) {
			newRot.y = aspectToY.Evaluate( lastAspect );
		}
		if( aspectToZ != null ) {
			newRot.z = aspectToZ.Evaluate( lastAspect );
		}
		
		Quaternion newQuaternion	= Quaternion.identity;
		newQuaternion.eulerAngles	= newRot;
		
		transform.localRotation = newQuaternion;

		// turn off on devices at runtime
		if( Application.isPlaying && !Application.isEditor && autoDisable && Application.platform == RuntimePlatform.IPhonePlayer) {
			enabled = false;
		}
	}
	
	void Start()
	{
		SetValues();
	}
	
	void LateUpdate() {
		SetValues();
	}
}
