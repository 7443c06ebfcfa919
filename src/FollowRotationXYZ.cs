/*
 * Copies chosen Euler axes of one transform's world rotation onto another, optionally adding a
 * fixed offset. The source transform is found after loading, through a post-load callback
 * registered with InitialisationController. The lookup tries the unique tag first, then the name
 * under searchRoot or anywhere in the scene. In play mode LateUpdate applies the rotation. In edit
 * mode with executeInEditMode set, Update repeats the lookup and applies the rotation every editor
 * frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FollowRotationXYZ : MonoBehaviour
{
	public Transform target;
	public Transform followObject;
	public string followObjectTag;
	public string followObjectName;
	public Transform searchRoot;

	public bool x = true;
	public bool y = true;
	public bool z = true;
	/// <summary>
	/// When set, each followed axis adds the matching component of offset.
	/// </summary>
	public bool useOffset = false;
	
	public bool executeInEditMode = false;
	public bool executeInGameMode = true;
	
	Vector3 offset;
	
	public Vector3 Offset
	{
		get { return offset; }
		set { offset = value; }
	}
	
	public void FollowX(bool follow)
	{
		x = follow;
	}
	
	public void FollowY(bool follow)
	{
		y = follow;
	}
	
	public void FollowZ(bool follow)
	{
		z = follow;
	}
	
	public void Follow(bool followX, bool followY, bool followZ)
	{
		x = followX;
		y = followY;
		z = followZ;
	}

	void Awake()
	{
		// Paired with the unregister call in OnDestroy.
		InitialisationController.RegisterPostLoadMessageObject(OnPostLoad);
	}
	
	void OnDestroy()
	{
		InitialisationController.UnregisterPostLoadMessageObject(OnPostLoad);
	}
	
	public void OnPostLoad()
	{
		// Defaults to rotating this object.
		if (target == null) target = transform;
		
		if (followObjectTag != string.Empty && followObject == null)
		{
			try
			{
				followObject = CachedUniqueTagObjectMap.GetObject(followObjectTag).transform;
			}
			catch (UnityException)
			{
				Debug.LogError(gameObject.name + " " + GetType().Name + ".Start(): followObjectTag " + followObjectTag + " does not exist.");
			}
		}
		
		// The name search runs only when the tag lookup left followObject empty.
		if (followObjectName != string.Empty && followObject == null)
		{
			if (searchRoot != null)
			{
				followObject = searchRoot.FindChildRecursive(followObjectName);
			}
			else
			{
				// search for the back end transform
				GameObject go = GameObject.Find(followObjectName);
				if (go != null) followObject = go.transform;
			}
		}
	}

	void Start()
	{
		if (followObject == null || target == null) return;
		
		// Captures the starting difference: target (0,90,0) and source (0,30,0) give offset
		// (0,60,0), so a later source y of 45 yields target y 105 when useOffset is set.
		offset = target.rotation.eulerAngles - followObject.rotation.eulerAngles;

		// Disables only after the offset is captured, so the offset is still recorded when game
		// mode is off.
		if (!executeInGameMode && Application.isPlaying) enabled = false;
	}
	
	void LateUpdate()
	{
		if (followObject == null || target == null) return;
		
		// In edit mode this runs only when executeInEditMode is set, in which case Update applies
		// the same rotation.
		if (!executeInEditMode && !Application.isPlaying) return;
		
		// Axes that are not followed keep the target's current angle.
		Vector3 angle = target.rotation.eulerAngles;
		
		if (x)
		{
			float newAngle = followObject.rotation.eulerAngles.x;
			if (useOffset) newAngle += offset.x;
			angle.x = newAngle;
		}
		
		if (y)
		{
			float newAngle = followObject.rotation.eulerAngles.y;
			if (useOffset) newAngle += offset.y;
			angle.y = newAngle;
		}
		
		if (z)
		{
			float newAngle = followObject.rotation.eulerAngles.z;
			if (useOffset) newAngle += offset.z;
			angle.z = newAngle;
		}
		
		// The rotation is rebuilt from Euler angles and written in world space.
		Quaternion rot = Quaternion.identity;
		rot.eulerAngles = angle;
		target.rotation = rot;
	}
	
	void Update()
	{
		// Edit-mode path: repeats OnPostLoad's lookup while the source is missing, then applies
		// the same axis copy as LateUpdate.
		if (executeInEditMode && !Application.isPlaying) 
		{
			if (target == null) target = transform;

			if (followObjectTag != string.Empty && followObject == null)
			{
				try
				{
					followObject = CachedUniqueTagObjectMap.GetObject(followObjectTag).transform;
				}
				catch (UnityException)
				{
					Debug.LogError(GetType().Name + ".Update(): followObjectTag " + followObjectTag + " does not exist.");
				}
			}
			
			if (followObjectName != string.Empty && followObject == null)
			{
				if (searchRoot != null)
				{
					followObject = searchRoot.FindChildRecursive(followObjectName);
				}
				else
				{
					// search for the back end transform
					GameObject go = GameObject.Find(followObjectName);
					if (go != null) followObject = go.transform;
				}
			}

			// Without a source there is nothing to copy.
			if (followObject == null) return;
			
			Vector3 angle = target.rotation.eulerAngles;
			
			if (x)
			{
				float newAngle = followObject.rotation.eulerAngles.x;
				if (useOffset) newAngle += offset.x;
				angle.x = newAngle;
			}
			
			if (y)
			{
				float newAngle = followObject.rotation.eulerAngles.y;
				if (useOffset) newAngle += offset.y;
				angle.y = newAngle;
			}
			
			if (z)
			{
				float newAngle = followObject.rotation.eulerAngles.z;
				if (useOffset) newAngle += offset.z;
				angle.z = newAngle;
			}
			
			Quaternion rot = Quaternion.identity;
			rot.eulerAngles = angle;
			target.rotation = rot;
		}
	}
}
