/*
 * Scales this object every frame to match the visible area of a camera at the object's depth. The
 * camera is the assigned one, otherwise the object with the given tag, otherwise Camera.main.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraVignette : MonoBehaviour 
{
	public Camera vignetteCamera;

	public string vignetteCameraTag = "UICamera";
	public Vector2 vignetteSize = Vector2.one;

	Vector2 vignetteSizeHalfInverse;

	void SetValues()
	{
		if (vignetteCamera == null) InitialiseCamera();

		Camera cam = vignetteCamera;
		if (cam == null) cam = Camera.main;

		if (cam != null && enabled)
		{
			Vector3 vignettePos = cam.WorldToViewportPoint(transform.position);
	        // These are the midpoints of the left and bottom view edges at the object's depth.
	        // Their distances from the object equal half the view width and half the view height
	        // when the object sits at the view centre.
	        Vector3 sizeX = cam.ViewportToWorldPoint(new Vector3(0.0f, 0.5f, vignettePos.z));
	        Vector3 sizeY = cam.ViewportToWorldPoint(new Vector3(0.5f, 0.0f, vignettePos.z));

			float camWidth = Vector3.Distance(transform.position, sizeX);
			float camHeight = Vector3.Distance(transform.position, sizeY);
			
			Vector3 scale = Vector3.one;
			scale.z = camHeight * vignetteSizeHalfInverse.x;
			scale.x = camWidth * vignetteSizeHalfInverse.y;
			transform.localScale = scale;
		}
	}

	void SetInverse()
	{
		// Stores 2 divided by the size on each axis. For example, size (1,1) gives (2,2), so a
		// half-width of 3 gives scale.x 6.
		vignetteSizeHalfInverse = vignetteSize * 0.5f;
		vignetteSizeHalfInverse.x = 1.0f / vignetteSizeHalfInverse.x;
		vignetteSizeHalfInverse.y = 1.0f / vignetteSizeHalfInverse.y;
	}

	void InitialiseCamera()
	{
		if (vignetteCamera == null && vignetteCameraTag != string.Empty)
		{
			GameObject go = CachedUniqueTagObjectMap.GetObject(vignetteCameraTag);
			if (go != null) vignetteCamera = go.camera;
		}
	}

	void Awake()
	{
		SetInverse();
		SetValues();
	}

	void LateUpdate()
	{
		// Recomputed every editor frame so changes to vignetteSize in the inspector take effect at
		// once.
		if (Application.isEditor) SetInverse();
		SetValues();
	}
}
