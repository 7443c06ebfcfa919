using UnityEngine;

/// <summary>
/// Scrolls this transform by drag input or an input axis, keeping it between limits that can be
/// generated from the extents of the child renderers.
/// </summary>
public class UIDragScroll : MonoBehaviour {

	public float scrollThreshold;

	public bool viewPortRelavtiveLimits;

	public bool inerita = true;
	public float friction = 0.1f;

	public Vector3 scrollAxis = Vector3.up;

	public Vector3 upperVisibleArea = new Vector3 (0, 0, 0);
	public Vector3 lowerVisibleArea = new Vector3 (0, -20, 0);
	public Vector3 upperScrollLimit = new Vector3 (0, 20, 0);
	public Vector3 lowerScrollLimit = new Vector3 (0, 0, 0);

	public string viewPortCamTag = "UICamera";
	public Camera viewPortCam;
	Camera scrollCam;

	public bool lockToLimits=true;
	public bool dynamicExtents = true;

	Vector3 startingLocalPosition;

	public float inputScrollAxisSensitivity = 0.0001f;
	public string inputScrollAxis = "Scroll";

	// Use this for initialization
	void Start () {
		// Captured before anything moves; the limits are measured from here and ResetPosition
		// returns here.
		startingLocalPosition = transform.localPosition;
		GenerateScrollLimit ();
	}
	
	/// <summary>
	/// Rebuilds the scroll limits when dynamicExtents is set; call it again when the content
	/// changes size. The current position is kept.
	/// </summary>
	public void GenerateScrollLimit ()
	{
		if (viewPortCam==null && viewPortCamTag != string.Empty) {
			GameObject viewPortObject = CachedUniqueTagObjectMap.GetObject(viewPortCamTag);
			if (viewPortObject != null){
				viewPortCam=viewPortObject.camera;
			}
		}

		Vector3 currentLocalPosition=transform.localPosition;
		//discover how big this scrollercan go
		transform.localPosition = startingLocalPosition;
		if (dynamicExtents) {
			bool firstRun=true;
			Vector3 min = Vector3.zero;
			Vector3 max = Vector3.zero;
			// With no child renderers min and max stay zero, so no limit is set and the scroller
			// is pinned to zero offset.
			foreach (Renderer rendererComponent in GetComponentsInChildren<Renderer>(true)) {
				// Renderer bounds are world-space, so the offset from this transform plus the
				// extents gives a corner relative to this object.
				Vector3 tempMax=(rendererComponent.transform.position-transform.position)+rendererComponent.bounds.extents;
				Vector3 tempMin=(rendererComponent.transform.position-transform.position)-rendererComponent.bounds.extents;
				tempMin = transform.worldToLocalMatrix * tempMin;
				tempMax = transform.worldToLocalMatrix * tempMax;
				if (firstRun){
					max=tempMax;
					min=tempMin;
					firstRun=false;
				}
				else{
					max=Vector3.Max(max,tempMax);
					min=Vector3.Min(min,tempMin);
				}
			}
			
			//clamp the scrolling to within our margins
			lowerScrollLimit = Vector3.zero;
			upperScrollLimit = Vector3.zero;

			Vector3 lowerViewWorldVisibleArea=lowerVisibleArea;
			Vector3 upperViewWorldVisibleArea=upperVisibleArea;

			if (viewPortRelavtiveLimits){
				//discover the boundaries based around this scroll object in the 
				//relative viewport's world-space. z axis is this scroll boject relavtive 
				//because we don't want to project to the viewports depth-plane because of stencilling/scissor issues with UI elements
				Vector3 topLeftView=new Vector3(0,0,transform.position.z-viewPortCam.transform.position.z);
				Vector3 topRightView=new Vector3(1,0,transform.position.z-viewPortCam.transform.position.z);
				Vector3 bottomRightView=new Vector3(1,1,transform.position.z-viewPortCam.transform.position.z);
				Vector3 bottomLeftView=new Vector3(0,1,transform.position.z-viewPortCam.transform.position.z);


				Vector3 viewportLocation=viewPortCam.ViewportToWorldPoint(topLeftView)-transform.position;
				lowerViewWorldVisibleArea=viewportLocation;
				upperViewWorldVisibleArea=viewportLocation;

				viewportLocation=viewPortCam.ViewportToWorldPoint(topRightView)-transform.position;
				upperViewWorldVisibleArea=Vector3.Max(upperViewWorldVisibleArea,viewportLocation);
				lowerViewWorldVisibleArea=Vector3.Min(lowerViewWorldVisibleArea,viewportLocation);

				viewportLocation=viewPortCam.ViewportToWorldPoint(bottomRightView)-transform.position;
				upperViewWorldVisibleArea=Vector3.Max(upperViewWorldVisibleArea,viewportLocation);
				lowerViewWorldVisibleArea=Vector3.Min(lowerViewWorldVisibleArea,viewportLocation);

				viewportLocation=viewPortCam.ViewportToWorldPoint(bottomLeftView)-transform.position;
				upperViewWorldVisibleArea=Vector3.Max(upperViewWorldVisibleArea,viewportLocation);
				lowerViewWorldVisibleArea=Vector3.Min(lowerViewWorldVisibleArea,viewportLocation);

				//user the limits specified to make up some area to be different to the camera bounds
				upperViewWorldVisibleArea.x=upperViewWorldVisibleArea.x*upperVisibleArea.x;
				upperViewWorldVisibleArea.y=upperViewWorldVisibleArea.y*upperVisibleArea.y;
				upperViewWorldVisibleArea.z=upperViewWorldVisibleArea.z*upperVisibleArea.z;

				lowerViewWorldVisibleArea.x=lowerViewWorldVisibleArea.x*lowerVisibleArea.x;
				lowerViewWorldVisibleArea.y=lowerViewWorldVisibleArea.y*lowerVisibleArea.y;
				lowerViewWorldVisibleArea.z=lowerViewWorldVisibleArea.z*lowerVisibleArea.z;

			
			}


			//because dynamic extent bounds will overlap the visible area if the hierarchy is large enough,
			//we'll use a blind assumption that the scroller will be larger than the visible area 
			if (min.x<lowerViewWorldVisibleArea.x) {
				// Example: content min.y = -50 and visible lower y = -20 gives an upper limit of
				// 30, enough to bring the bottom edge into view.
				upperScrollLimit.x=lowerViewWorldVisibleArea.x-min.x;
			}
			if (max.x>upperViewWorldVisibleArea.x) {
				// Lower limits come out zero or negative and upper limits zero or positive, so the
				// clamp range always contains zero.
				lowerScrollLimit.x=upperViewWorldVisibleArea.x-max.x;
			}

			if (min.y<lowerViewWorldVisibleArea.y) {
				upperScrollLimit.y=lowerViewWorldVisibleArea.y-min.y;
			}
			if (max.y>upperViewWorldVisibleArea.y) {
				lowerScrollLimit.y=upperViewWorldVisibleArea.y-max.y;
			}

			if (min.z<lowerViewWorldVisibleArea.z) {
				upperScrollLimit.z=lowerViewWorldVisibleArea.z-min.z;
			}
			if (max.z>upperViewWorldVisibleArea.z) {
				lowerScrollLimit.z=upperViewWorldVisibleArea.z-max.z;
			}
		}

		transform.localPosition = currentLocalPosition;
	}

	Vector3 downPosition = Vector3.zero;
	Vector3 velocity = Vector3.zero;
	Vector3 lastVelocity = Vector3.zero;

	Vector3 localTravel = Vector3.zero;

	UIElementInputData lastInput= new UIElementInputData();

	void Update ()
	{
		float deltaTime = Time.deltaTime;
		// At time scale zero FixedUpdate stops running, so movement is driven from here on real
		// time without physics.
		if (Time.timeScale == 0) {
			deltaTime=DeltaRealtime.deltaRealtime;
			UpdatePosition(deltaTime,false);
		}

		//keyboard input
		//smoothing is too funky lets just do inter-frame extrapolation
		inputScrollAxisValue = inputScrollAxisValue + Input.GetAxis(inputScrollAxis);
		
		// Decays the accumulated axis by about ten times the frame time, capped at the whole value
		// so it can never overshoot past zero.
		float lerpAmount = Mathf.Min (1, deltaTime * 10);
		inputScrollAxisValue = inputScrollAxisValue - (inputScrollAxisValue * (lerpAmount));
		
		// Requires the raw axis to be non-zero too, so the decaying remainder alone doesn't keep
		// scrolling going.
		if (Mathf.Abs (inputScrollAxisValue) > 0 && Mathf.Abs (Input.GetAxisRaw (inputScrollAxis)) > 0) {
			scrollAxisActive = true;
			localTravel = scrollAxis * -inputScrollAxisValue * inputScrollAxisSensitivity;	
			scrolling = true;
			
			float fps = 0;
			// Guards against division by zero on a frame with no elapsed time.
			if (deltaTime > 0) {
				fps = 1 / deltaTime;
			}
			lastVelocity = velocity = localTravel * fps;
		} else {
			if (scrollAxisActive) {
				// When the axis is released the last measured velocity is handed to the inertia
				// step.
				velocity = lastVelocity;	
				scrolling = false;
				scrollAxisActive = false;
			}
		}
	}
	
	/// <summary>
	/// Clamps only the axes with a positive scrollAxis component; a negative component is moved
	/// without any clamp.
	/// </summary>
	public void SetScrollerPosition (Vector3 localPosition, bool usePhysics)
	{
		//transfrom 3 is broken with non-uniform parent scaling hence
		//this mess of code that works well enough for our down to earth needs
		if (lockToLimits) {
			if (scrollAxis.x > 0) {
				localPosition.x = Mathf.Clamp (localPosition.x, lowerScrollLimit.x, upperScrollLimit.x);
			}
			if (scrollAxis.y > 0) {
				localPosition.y = Mathf.Clamp (localPosition.y, lowerScrollLimit.y, upperScrollLimit.y);
			}
			if (scrollAxis.z > 0) {
				localPosition.z = Mathf.Clamp (localPosition.z, lowerScrollLimit.z, upperScrollLimit.z);
			}
		}
		//do this to maintain
		Vector3 localAdjust = localPosition - transform.localPosition;
		// The local step is turned into a world offset and applied to the rigidbody position, so a
		// rigidbody is required even when usePhysics is false.
		Vector3 worldAdjust = transform.localToWorldMatrix*localAdjust;
		Vector3 worldPosition = rigidbody.position + worldAdjust;
		if (usePhysics) {
			rigidbody.MovePosition (worldPosition);
		} else {
			transform.position = worldPosition;
		}
	}
	
	void UpdatePosition (float deltaTime, bool usePhysics)
	{
		// A reset is applied on the next position update, not when ResetPosition is called, and
		// clears all motion first.
		if (resetPosition) {
			resetPosition=false;
			scrolling=false;
			velocity = Vector3.zero;
			lastVelocity = Vector3.zero;
			localTravel = Vector3.zero;
		
			SetScrollerPosition(startingLocalPosition,usePhysics);
			return;
		}
		//update the scrolling with physics whenever possible
		Vector3 travel = Vector3.zero;
		// While dragging, the travel measured by the input handlers is applied exactly once and
		// then cleared, so one input event never moves the scroller twice.
		if (scrolling && ((lastInput != null && lastInput.valid) || scrollAxisActive)) {
			travel=localTravel;
			localTravel=velocity=Vector3.zero;
		} else {
			if (inerita) {
				travel = velocity * deltaTime;
				Vector3 previousVelocity = velocity;
				// Friction is applied per update, not per second, so the slowdown depends on how
				// often this runs.
				velocity = velocity-(velocity * friction);
				// Stops outright once friction reverses the direction, as with a friction above 1.
				if (Vector3.Dot (velocity, previousVelocity) <= 0.0f) {
					velocity = Vector3.zero;
				}
			} else {
				velocity=Vector3.zero;
			}
		}

		SetScrollerPosition (transform.localPosition + travel, usePhysics);
	}
	
	void FixedUpdate ()
	{
		UpdatePosition (Time.fixedDeltaTime, true);
		//moving a rigidbody source in an update isn't possible because the collider and renderer 
		//components render ahead of the physics engine, because the phyical position makes use of interpolation
		//this lag or ghosting isn't apparent when it runs on the physics loop
		//so we need to move our transform , but seperately to our normal update
	}
	
	/// <summary>
	/// Cancel and release both hand the last drag velocity to inertia and mark the input invalid so
	/// later moves start a new drag.
	/// </summary>
	void OnInputCanceled (UIElementInputData inputData)
	{
		if (!enabled)
			return;
		lastInput = inputData;
		lastInput.valid = false;
		velocity = lastVelocity;
		scrolling = false;
	}
	
	void OnInputUp (UIElementInputData inputData)
	{
		
		if (!enabled)
			return;
		lastInput = inputData;
		lastInput.valid = false;
		velocity = lastVelocity;
		scrolling = false;
	}
	
	void OnInputDown (UIElementInputData inputData)
	{
		if (!enabled)
			return;
		//stops the scroll if it's moving
		//moves the scroll to where the drag is occuring

		downPosition = inputData.position;
		
		//encase our start delta is zero
		lastInput = inputData;
		scrollCam =inputData.cam;
	}
	
	void OnInputStationary (UIElementInputData inputData)
	{
		if (!enabled)
			return;
		lastInput = inputData;
		// Holding still kills the velocity so lifting a finger after a pause doesn't fling the
		// scroller.
		localTravel = lastVelocity = velocity = Vector3.zero;
		inputData.processed = scrolling;
	}
	
	void OnInputMoved (UIElementInputData inputData)
	{
		if (!enabled)
			return;
		if (inputData.cam!=null){
			scrollCam=inputData.cam;
		}
		// Travel needs a valid previous sample; the first move after a press only records the
		// input.
		if (lastInput != null && lastInput.valid) {
			//if we have a scroll cam assume this scroller can be moved
			if (scrollCam != null) {

				//create distance in the worldspace plane relevant to the camera
				Vector3 startPosition = lastInput.worldPoint;
				Vector3 endPosition = inputData.worldPoint;
				// Travel is measured between successive world points, so the content follows the
				// finger instead of jumping to it.
				Vector3 worldTravel = endPosition - startPosition;
				
				//convert the worldspace plane to the local space of this transform
				localTravel = transform.worldToLocalMatrix * worldTravel;
				
				//now disable travel that we're unintrested in 
				localTravel.x *= scrollAxis.x;
				localTravel.y *= scrollAxis.y;
				localTravel.z *= scrollAxis.z;
				
				//discover if the finger has dragged far enough from the intital position to have this considered a drag
				Vector3 tempDistance = downPosition - inputData.position;
				float dragDistance = tempDistance.magnitude;
				// Below the threshold the input isn't marked processed, letting elements
				// underneath treat it as a tap.
				if (scrolling == false && dragDistance < scrollThreshold) {
					return;
				} 
								
				
				//keep track of how fast the input is moving to be used for velocity
				float fps = 0;
				// Input deltaTime is taken as unusable at time scale zero, so real time gives the
				// rate.
				if (Time.timeScale == 0) {
					//need to get deltatime manually
					if (DeltaRealtime.deltaRealtime > 0) {
						fps=1/DeltaRealtime.deltaRealtime;
					}
				} else if (inputData.deltaTime > 0) {
					fps = 1 / inputData.deltaTime;
				}
				lastVelocity = velocity = localTravel * fps;
			}
		}
		scrolling = true;
		lastInput = inputData;
		inputData.processed = scrolling;
	}
	
	bool scrolling = false;
	bool resetPosition;
	bool scrollAxisActive;
	float inputScrollAxisValue;
	
	/// <summary>
	/// Deferred; see UpdatePosition.
	/// </summary>
	public void ResetPosition ()
	{
		resetPosition = true;
	}
}
