/*
 * Turns target, which defaults to this object's transform, so its forward axis lies along the line
 * between target and followObject, with per-axis locks that keep target's current Euler angles.
 * Both transforms are resolved in OnPostLoad, which Awake registers with InitialisationController,
 * or in Start when intialiseOnStart is set. lookAtOn chooses which of the Start, OnEnable, Update,
 * LateUpdate and OnTrigger messages call LookAt. With LookAtWhenVisible, Start disables the
 * component and the visibility callbacks switch it back on, so Update and LateUpdate run only
 * while a renderer on this object is visible.
 */
using UnityEngine;

public class LookAtXYZ : MonoBehaviour {
	public enum LookAtOn { Start, Update, LateUpdate, StartUpdate, EnableUpdate, OnTrigger }
	
	public Transform target;								// this object will look at followObject
	public Transform followObject;							// object to look at
	public string followObjectTag;							// if a followObject is not specified then use this tag to find the object
	public LookAtOn lookAtOn = LookAtOn.Update;
	public bool LookAtWhenVisible = true;
	public bool x = true;
	public bool y = true;
	public bool z = true;
	public bool reverse;
	public bool intialiseOnStart;
	
	// load settings
	void Awake()
	{
		InitialisationController.RegisterPostLoadMessageObject( OnPostLoad );
	}
	
	void OnDestroy()
	{
		InitialisationController.UnregisterPostLoadMessageObject( OnPostLoad );
	}
	
	public void OnPostLoad()
	{
		// no target specified means set it to self
		if( target == null ) {
			target = transform;
		}
		
		// A tag lookup through the cached map overrides any followObject assigned in the
		// inspector.
		if( followObjectTag != string.Empty ) {
			try {
				GameObject gameObj = CachedUniqueTagObjectMap.GetObject( followObjectTag );
				if( gameObj != null ) {
					followObject = gameObj.transform;
				}
			} catch( UnityException ) {
				Debug.LogError( GetType().Name + ".Awake(): followObjectTag " + followObjectTag + " does not exist." );
			}
		}
		
		if( followObject != null && followObject.gameObject.tag != followObjectTag ) {
			Debug.LogWarning( GetType().Name + ".Awake(): followObjectTag: " + followObjectTag + " followObject.tag " + followObject.gameObject.tag + " do not match." );
		}
	}
	
	public void OnEnable()
	{
		// early out if not applicable
		if( lookAtOn != LookAtOn.EnableUpdate ) {
			return;
		}
		
		LookAt();
	}
	
	public void Start()
	{
		// Does the same resolution as OnPostLoad, but searches the scene by tag directly instead
		// of using the cached map.
		if( intialiseOnStart ) {
			// no target specified means set it to self
			if( target == null ) {
				target = transform;
			}
			
			if( followObjectTag != string.Empty ) {
				try {
					followObject = GameObject.FindGameObjectWithTag( followObjectTag ).transform;
				} catch( UnityException ) {
					Debug.LogError( GetType().Name + ".Awake(): followObjectTag " + followObjectTag + " does not exist." );
				}
			}
			
			if( followObject != null && followObject.gameObject.tag != followObjectTag ) {
				Debug.LogWarning( GetType().Name + ".Awake(): followObjectTag: " + followObjectTag + " followObject.tag " + followObject.gameObject.tag + " do not match." );
			}
		}
		
		// only update when object becames visible to save cycles
		if( LookAtWhenVisible ) {
			// Disabling here does not stop the Start-time LookAt below, which still runs in this
			// call.
			enabled = false;
		}
		
		if( lookAtOn == LookAtOn.Start || lookAtOn == LookAtOn.StartUpdate ) {
			LookAt();
		}
	}
	
	void OnBecameInvisible()
	{
		if( LookAtWhenVisible ) {
			enabled = false;
		}
	}
	
	void OnBecameVisible() 
	{
		if( LookAtWhenVisible ) {
			enabled = true;
		}
	}
		
	public void LookAt()
	{
		if( target == null || followObject == null ) {
			return;
		}
		
		Vector3 towards;
		// Without reverse, the forward axis points from followObject through target, away from
		// followObject; reverse points it toward followObject.
		if( !reverse ) {
			towards = target.position - followObject.position;
		}else {
			towards = followObject.position - target.position;
		}
		
		// LookRotation needs a non-zero direction, so objects at the same position leave the
		// rotation unchanged.
		if( towards.magnitude == 0.0f ) {
			return;
		}		
	
		// followObject's up axis is the up hint, so roll follows the followed object rather than
		// the world.
		Quaternion newRotation = Quaternion.LookRotation( towards, followObject.up );
		
		Vector3 newEulers = newRotation.eulerAngles;
		
		// A locked axis copies target's current world Euler angle, so only the unlocked axes turn.
		if( !x ) {
			newEulers.x = target.rotation.eulerAngles.x;
		}
		if( !y ) {
			newEulers.y = target.rotation.eulerAngles.y;
		}
		if( !z ) {
			newEulers.z = target.rotation.eulerAngles.z;
		}
		
		newRotation.eulerAngles = newEulers;
		target.rotation = newRotation;
	}

	void Update()
	{
		if( lookAtOn == LookAtOn.Update || lookAtOn == LookAtOn.StartUpdate || lookAtOn == LookAtOn.EnableUpdate ) {
			LookAt();
		}
	}

	void LateUpdate()
	{
		if( lookAtOn == LookAtOn.LateUpdate ) {
			LookAt();
		}
	}
	
	void OnTrigger()
	{
		if( lookAtOn == LookAtOn.OnTrigger ) {
			LookAt();
		}
	}	
}
