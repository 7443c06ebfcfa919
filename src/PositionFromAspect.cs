using UnityEngine;

[ExecuteInEditMode]
public class PositionFromAspect : MonoBehaviour {
	public AnimationCurve	aspectToX;
	public AnimationCurve	aspectToY;
	public AnimationCurve	aspectToZ;
	
	float lastAspect;
	
	public Camera overrideCamera; // if unspecified defaults to Main Camera
	
	bool valuesSet;
	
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
		
		Vector3 newPosition = transform.localPosition;
		if( aspectToX != null ) {
			newPosition.x = aspectToX.Evaluate( lastAspect );
		}
		if( aspectToY != null ) {
			newPosition.y = aspectToY.Evaluate( lastAspect );
		}
		if( aspectToZ != null ) {
			newPosition.z = aspectToZ.Evaluate( lastAspect );
		}
		
		transform.localPosition = newPosition;
		
		// turn off on devices ar runtiem
		if( Application.isPlaying && !Application.isEditor && Application.platform == RuntimePlatform.IPhonePlayer) {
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
