using UnityEngine;

[ExecuteInEditMode]
public class FollowXYZ : MonoBehaviour {
	
	public enum FollowWhen { Update, FixedUpdate, LateUpdate, LateFixedUpdate, OnEnable }
	
	public Transform target;													// object that will follow
	public Transform followObject;												// object to follow
	public string followObjectTag;												// if there's no object specified try to find it by tag
	public string followObjectName;												// finally try to find it by name
	public Transform searchRoot;												// search root for name lookup above - if none specified search from scene root
	
	public bool x = true;														// follow x
	public bool y = true;														// follow y
	public bool z = true;														// follow z

	public bool useOffset = true;												// true to use calculatesOffset
	public bool smoothFollow = false;											// true to move object smoothly towards followObject
	public float smoothingWeight;												// used in smoothFollow - closer to 0 slower to followObject closer to 1 will be instantaneous as per follow
	public FollowWhen followWhen = FollowWhen.FixedUpdate;						// when to move gameObject towards followObject, useful if followObject moves using a physics system that runs in FixedUpdate
	public bool executeInEditMode;												// true to run when not in game mode
	public bool executeInGameMode = true;										// false to NOT run when in game mode

	public bool attachOnAwake = false;											// true to simply parent target to followObject on awake and turn off this script
	public bool attachOnStart = false;											// true to simply parent target to followObject on start and turn off this script
	
	public bool debugFollowXYZ = false;
	
	private Vector3 targetPosition = Vector3.zero;
	private int lateFixedUpdate = 0;											// used to store when FixedUpdate has occured when LateFixedUpdate follow option is selected
	

	private Vector3 velocity = Vector3.zero;
	private Vector3 offset;														// offset between target and followObject positions
	
	public Vector3 Offset
	{
		get
		{
			return offset;
		}
		
		set
		{
			offset = value;
		}
	}
	// reset position on x, y, z axis
	public void ResetPosition(bool setx, bool sety, bool setz)
	{
		// Stores the current settings, runs one instant follow on the chosen axes only, then
		// restores them. Smoothing is turned off so the snap is immediate and does not depend on
		// the SmoothDamp velocity.
		bool _smoothFollow = smoothFollow;
		bool _x = x;
		bool _y = y;
		bool _z = z;
		x = setx;
		y = sety;
		z = setz;
		smoothFollow = false;
		
		Follow();
		
		smoothFollow = _smoothFollow;
		x = _x;
		y = _y;
		z = _z;
	}
	
	// set usage of calculated offset
	public void UseOffset(bool useOffset)
	{
		this.useOffset = useOffset;
	}
	
	// follow lag weight
	public void SmoothFollowWeight(float followWeight)
	{
		smoothingWeight = followWeight;
	}
	
	// set status of smooth follow in game
	public void SmoothFollow(bool follow)
	{
		smoothFollow = follow;
	}
	
	// set follow X in game
	public void FollowX(bool follow)
	{
		x = follow;
	}
	
	// set follow Y in game
	public void FollowY(bool follow)
	{
		y = follow;
	}
	
	// stops Y following
	public void DontFollowY()
	{
		FollowY(false);
	}
	
	// sets follow z in game
	public void FollowZ(bool follow)
	{
		z = follow;
	}
	
	// follow the target and nominate whether or not to follow each axis
	public void Follow(bool followX, bool followY, bool followZ)
	{
		x = followX;
		y = followY;
		z = followZ;
	}
	
	public void SetFollowObject() {
		// return if in editor mode. We will search for the object when we actually run
		if( Application.isEditor && !Application.isPlaying ) {
			return;
		}
		
		// check for object tag
		if( followObjectTag != string.Empty && followObject == null ) {
			try {
				followObject = CachedUniqueTagObjectMap.GetObject( followObjectTag ).transform;
			} catch( UnityException ) {
				Debug.LogError( GetType().Name + ".Start(): followObjectTag " + followObjectTag + " does not exist." );
			}
		}
		// check for object name
		if( followObjectName != string.Empty && followObject == null ) {
			// find object by name. If a searchRoot is specified then search for the child by name else use a scene wide find
			if( searchRoot != null ) {
				followObject = searchRoot.FindChildRecursive( followObjectName );
			} else {
				GameObject gameObj = GameObject.Find( followObjectName );
				if( gameObj != null ) {
					followObject = gameObj.transform; 
				}
			}
		}		
	}
	
	void Awake() {
		InitialisationController.RegisterPostLoadMessageObject( OnPostLoad );
	}
	
	void OnDestroy() {
		InitialisationController.UnregisterPostLoadMessageObject( OnPostLoad );
	}
	
	public void OnPostLoad() {

		// no target specified means set it to self
		if( target == null ) {
			target = transform;
		}

		// look for objects that don't exist
		SetFollowObject();
		
		if( debugFollowXYZ ) {
			// check for discrepancies
			if( followObject != null && followObject.gameObject.tag != followObjectTag && followObject.name != followObjectName ) {
				Debug.LogWarning( GetType().Name + ".Start(): followObjectTag or followObjectName do not match " + followObject.name + "." );
			}
		}
		
		// lock object to parent in game mode
		if( Application.isPlaying && followObject != null && attachOnAwake == true ) {
			SendMessage( "OnFollowXYZAttach", SendMessageOptions.DontRequireReceiver );
			target.parent = followObject;
			enabled = false;
		}		
	}
	
	// cache position difference
	void Start()
	{
		if( Application.isPlaying && !executeInGameMode ) {
			enabled = false;
		}
		
		// only continue if there's a follow object
		if( followObject == null ) {
			return;
		}
			
		// don't execute at runtime if attach on start is present since other scripts that may need to configure the final result may do validation
		// in game mode on start.
		if( Application.isPlaying && attachOnStart == true ) {
			// With useOffset off, the target is snapped onto the parent's origin with identity
			// rotation. With useOffset on, it keeps its current world offset.
			target.parent = followObject;
			
			if( useOffset == false ) {
				target.localPosition = Vector3.zero;
				target.localRotation = Quaternion.identity;
			}
			enabled = false;
		}else {
			targetPosition = target.position;
			// The offset is measured from the starting positions. For example, target at (0,5,-10)
			// and followObject at (0,0,0) gives an offset of (0,5,-10), which is then kept while
			// following.
			CalculateOffset();
	
			// ensuresmooth weight is clamped to zero to 1
			smoothingWeight = Mathf.Clamp( smoothingWeight, 0.0f, 1.0f );
			// first update to secure position
			Update();
		}
	}
		
	void OnEnable()
	{
		// early out if not set to update on enable
		if( followWhen != FollowWhen.OnEnable ) {
			return;
		}
		
		// obey editor and run time settings
		if( !executeInGameMode || !Application.isPlaying ) {
			return;
		}
		
		Follow();
	}
		
	public void CalculateOffset()
	{
		// Throws if followObject is null. Start only calls this after checking for null.
		offset = target.position - followObject.position;
	}
		
	void FixedUpdate()
	{
		// Counts every physics step, whatever the mode, so LateFixedUpdate can replay one Follow
		// for each step since the last frame.
		lateFixedUpdate++;
		
		// early out if set to update elsewhere
		if( followWhen != FollowWhen.FixedUpdate ) {
			return;
		}
		
		// obey editor and run time settings
		if( !executeInGameMode || !Application.isPlaying ) {
			return;
		}
		
		Follow();
	}
		
	public void Follow()
	{
		// must have a followObject
		if( followObject == null || target == null ) {
			return;
		}
		
		float newPosx = target.position.x;
		if( x == true ) {
			newPosx = followObject.position.x;
			if( useOffset == true ) {
				newPosx += offset.x;				
			}
		}
		targetPosition.x = newPosx;

		float newPosy = target.position.y;
		if( y == true ) {
			newPosy = followObject.position.y;
			if( useOffset == true ) {
				newPosy += offset.y;				
			}
		}
		targetPosition.y = newPosy;		
		
		
		float newPosz = target.position.z;
		if( z == true ) {
			newPosz = followObject.position.z;
			if( useOffset == true ) {
				newPosz += offset.z;				
			}
		}
		targetPosition.z = newPosz;

		Vector3 targetPos = targetPosition;
		
		if( smoothFollow == true ) {
			// For SmoothDamp, smoothingWeight is the smooth time in seconds. Smaller values reach
			// the target faster, and 0 gives an almost instant move.
			targetPos = Vector3.SmoothDamp( target.position, targetPosition, ref velocity, smoothingWeight );
		}else {
			// Velocity is kept equal to the last jump so that turning smoothFollow on later
			// continues from that motion.
			velocity = targetPos - target.position;
		}
		
		target.position = targetPos;
	}
		
	void Update() {
		// shouldn't need to check but do anyway
		if( executeInEditMode && !Application.isPlaying ) {
			if( target == null ) {
				target = transform;
			}			
			SetFollowObject();
		}else if( !executeInGameMode || !Application.isPlaying || followWhen != FollowWhen.Update ) {
			return;
		}
		
		if( !executeInEditMode && !Application.isPlaying ) {
			return;
		}
		
		Follow();
	}
		
	void LateUpdate()
	{
		// obey settings
		if( !executeInGameMode || ( followWhen != FollowWhen.LateUpdate && followWhen != FollowWhen.LateFixedUpdate ) ) {
			return;
		}
		
		if( !executeInEditMode && !Application.isPlaying ) {
			return;
		}
		
		if( followWhen == FollowWhen.LateFixedUpdate ) {
			// run the follow function once for every time FixedUpdate has run
			for( int i = 0; i < lateFixedUpdate; i++ ) {
				Follow();
			}
			// reset to zero
			lateFixedUpdate = 0;
		}else {
			Follow();
		}
	}
}
