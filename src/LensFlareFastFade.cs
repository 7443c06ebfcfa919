using UnityEngine;

/// <summary>
/// Blacks out the flare when its source is well off screen or when something on rayMask lies
/// between the main camera and the source.
/// </summary>
public class LensFlareFastFade : MonoBehaviour
{
	public LayerMask rayMask;
	public Transform lensFlareTransform;						// lens flare transform to check if its in blocked from camera
	public float screenBuffer = 0.2f;							// margin on the outside of the camera that ignores edges to make possible flare sources that are offscreen slightly
	
	LensFlare lensFlare;
	Camera gameCam;
	Color defaultColour = Color.white;
	
	void Awake()
	{
		lensFlare = gameObject.GetComponent<LensFlare>();
		
		// disable if no lens flare component
		if( lensFlare == null) {
			enabled = false;
		} else {
			// cache default color
			defaultColour = lensFlare.color;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		gameCam = Camera.main;
		if( gameCam == null ) {
			return;
		}
		
		// check if this is on screen - save on cycles doing raycast if it is not
		
		// calculate source to camera vector
		Vector3 camereRay = lensFlareTransform.position - gameCam.transform.position;
		
		// get magnitude of vector
		float camRayDistance = camereRay.magnitude;
		
		// convert globalRay to viewport coordinates relative to camera
		Vector3 camViewPos = gameCam.WorldToViewportPoint( lensFlareTransform.position );
		
		// Viewport coordinates run from 0 to 1 across the screen. With a buffer of 0.2, x values
		// from -0.2 to 1.2 still count as on screen, so sources just outside the edge still flare.
		if( ( camViewPos.x > 1.0f + screenBuffer || camViewPos.x < -screenBuffer ||
			camViewPos.y < -screenBuffer || camViewPos.y > 1.0f + screenBuffer ) )
		{
			lensFlare.color = Color.black;
		}
		else {
			// The ray stops at the source distance, so objects behind the source do not hide it. A
			// collider on the source itself, if it is in rayMask, will block it.
			if( Physics.Raycast( gameCam.transform.position, camereRay.normalized, camRayDistance, rayMask.value ) ) {
				lensFlare.color = Color.black;
			}else {
				lensFlare.color = defaultColour;
			}
		}
	}
}
