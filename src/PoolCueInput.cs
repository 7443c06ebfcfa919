/*
 * Turns a single touch, read from InputManager.inputData each LateUpdate, into a strike on the
 * ball. Touch positions are mapped onto a horizontal plane at the ball's height and stored as
 * timed swing points. A run of recent points heading one way becomes a hit direction and force,
 * and a sphere cast along that run decides when the ball is struck. A swing state machine tracks
 * the touch, applies the hit, then adds after-touch velocity for a limited time before waiting for
 * the ball to slow. A second, two-step machine adds an aim phase that places the club reticule
 * before the swing, and it shares the same swing points, hit values and swipe-effect helpers.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolCueInput : MonoBehaviour
{
	/// <summary>
	/// Depth in front of the camera used when converting screen or viewport points to world
	/// positions for the swipe effect and the input radius.
	/// </summary>
	private const int clubOffsetFromCamera = 150;
	
	/// <summary>
	/// Degrees the swing direction is turned toward world up for the wedge; a flat swing is 90
	/// degrees from up, so 75 leaves it 15 degrees short of vertical.
	/// </summary>
	public float pitchingWedgeAngle = 75.0f;
	public ClubType clubType;
	public bool limitDistanceFromBall;
	/// <summary>
	/// Fraction of viewport height. It is compared against distances whose x has been scaled by the
	/// aspect ratio, so the touch area stays circular on screen.
	/// </summary>
	public float viewPortInputRadius = 0.1f;
	/// <summary>
	/// Scales the viewport offset from the ball, together with orthographic size and camera
	/// distance, when a touch is mapped into world space.
	/// </summary>
	public float generalSensitivity = 0.016f;
	public float pitchingWedgeSensitivity = 1.0f;
	public float putterSensitivity = 1.0f;
	public float swingSensitivity = 1.0f;
	public float afterTouchSensitivity = 1.0f;
	/// <summary>
	/// Caps the hit force after it is multiplied by the club scalar below, so by default 10 for the
	/// putter and 20 for the wedge. The same cap also limits hit force plus after-touch.
	/// </summary>
	public float maxCombinedForce = 10.0f;
	public float putterMaxForceScalar = 1.0f;
	public float pitchingWedgeMaxForceScalar = 2.0f;
	public float afterTouchTimeLimit = 1.0f;
	/// <summary>
	/// World distance the counted run of points must exceed before it may strike the ball or steer
	/// the swipe effect.
	/// </summary>
	public float swingDistanceMin = 1.0f;
	/// <summary>
	/// Multiplied by the screen's pixel height to give the fixed screen distance from the ball that
	/// aiming keeps the reticule at.
	/// </summary>
	public float clubDistanceToBall = 5.0f;
	public float clubThickness = 1f;
	public float clubWidth = 0.5f;
	public Transform swipeEffect;
	public LayerMask ballLayer;
	public bool debugDraw;
	private Color debugDrawColour = Color.blue;
	public TrailRenderer clubTrail;
	public Surface clubSurface;
	public LayerMask swingDetectorLayer;
	public Renderer clubReticuleRenderer;
	public Renderer directionIndicator;
	/// <summary>
	/// Upper limit on the run length GetSwingPoints reports. With both this and
	/// swingPointsThreshold at 5, a hit needs a run of exactly five points.
	/// </summary>
	public int maxSwingPointCount = 5;
	public float trackInterval = 0.016f;
	public int swingPointsThreshold = 5;
	/// <summary>
	/// Minimum world spacing between stored swing points; a finger that moves less adds no point.
	/// </summary>
	public float newPointDistanceThreshold = 0.2f;
	/// <summary>
	/// Seconds the newest point may age during single-swing tracking before the swing is dropped,
	/// which happens when the finger pauses.
	/// </summary>
	public float swingPointDistanceTimeout = 0.1f;
	public Texture inputTextureIdle;
	public Texture inputTextureAim;
	public Texture inputTextureSwing;
	public Texture inputTextureAfterTouch;
	public Texture inputTextureComplete;
	
	public enum ClubType
	{
		Putter,
		PitchingWedge
	}

	/// <summary>
	/// A world position at the ball's height, plus the Time.time at which it was recorded.
	/// </summary>
	public struct SwingPoint
	{
		public Vector3 point;
		public float time;
	}

	/// <summary>
	/// Holds the values from the latest hit, which the after-touch states reuse without
	/// recomputing.
	/// </summary>
	private HitParameters hitParameters = new HitParameters();
	
	private WindController windController;
	
	private float afterTouchStartTime;
	/// <summary>
	/// aimVelocity is the smoothed finger speed used while aiming, and aimVelocityBlend is the
	/// velocity state that SmoothDamp needs between calls.
	/// </summary>
	private float aimVelocity;
	private float aimVelocityBlend;
	
	/// <summary>
	/// Swing path for the current touch. It is cleared when a new touch starts and only grows while
	/// that touch lasts.
	/// </summary>
	private List<SwingPoint> swingPoints = new List<SwingPoint>(100);
	

	private enum SingleSwingState
	{
		Idle,
		Tracking,
		AfterTouch,
		Complete,
		Canceled
	}
	private SingleSwingState singleSwingState;
	
	
	/// <summary>
	/// Direction the swipe effect last faced. It is kept so UpdateSwipeEffect can fall back to it
	/// when the swing is too short, and can tell when a new direction would turn it around.
	/// </summary>
	private Vector3 lastTargetDirection = Vector3.zero;
	private Quaternion targetRotation = Quaternion.identity;
	

	
	
	private enum TwoStepSwingState
	{
		Idle,
		Aim,
		Swing,
		AfterTouch,
		Complete,
		Canceled
	}
	private TwoStepSwingState twoStepSwingState;
	
	
	
	private float usedInputRadius;
	
	private int pointCount = 0;
	
	private CapsuleCollider clubDetector;
	
	private Camera swingCamera;
	
	private Ball ball;
	
	private Vector3 initialSwipeEffectLocalScale = Vector3.one;
	/// <summary>
	/// The swipe effect's own layer is recorded so it can be restored after the effect has been
	/// moved to the "Disabled" layer.
	/// </summary>
	private int swipeEffectLayer;
	
	private int disabledLayerIndex;
	
	private float initialClubTrailStartWidth;
	private float initialClubTrailEndWidth;
	private float initialClubTrailTime;
	
	
	
	
	/// <summary>
	/// Screen offset from the touch to the reticule at touch start. Adding it to later touches
	/// keeps the club where it was relative to the finger.
	/// </summary>
	private Vector3 initialOffset;
	private Vector3 initialAimScreenPoint;
	private Vector3 initialBallScreenPoint;
	private Vector3 initialTouchPoint;
	
	private Vector3 lastInputDelta = Vector3.zero;
	
	public float swingDotThreshold = 0.8f;
	public float stateChangeDistanceThreshold = 25f;
	public float stateLockedDistanceThreshold = 50f;
	private bool stateLocked;
	/// <summary>
	/// Multiplied by the screen's pixel height, so 0.05 on a 1080 px screen places the reticule 54
	/// px above the touch.
	/// </summary>
	public Vector3 intialPlacementOffset = new Vector3(0f, 0.05f, 0f);
	public float stateLockedThreshold = 1.0f;
	


	public static bool IsTakingShot()
	{
		return takingShot;
	}
	private static bool takingShot = false;
	
	/// <summary>
	/// Stores the starting scale and trail settings because UpdateInputRadius multiplies these
	/// stored values each frame; scaling the live values would compound. The layer is read before
	/// Initialise calls Reset, which switches the effect to the disabled layer.
	/// </summary>
	void Awake()
	{
		initialSwipeEffectLocalScale = swipeEffect.localScale;
		initialClubTrailStartWidth = clubTrail.startWidth;
		initialClubTrailEndWidth = clubTrail.endWidth;
		initialClubTrailTime = clubTrail.time;

		// The tagged "AimLine" object replaces whatever renderer was assigned in the inspector.
		directionIndicator = CachedUniqueTagObjectMap.GetObject("AimLine").renderer;
		directionIndicator.enabled = false;
		clubReticuleRenderer.enabled = false;

		swipeEffectLayer = swipeEffect.gameObject.layer;
		disabledLayerIndex = LayerMask.NameToLayer("Disabled");
		
		
		
		Initialise();
		
		// Causes the scene references to be looked up again each time the post-load message fires.
		InitialisationController.RegisterPostLoadMessageObject(OnPostLoad);
	}
	
	/// <summary>
	/// Removes the same callback that Awake registered.
	/// </summary>
	void OnDestroy()
	{
		InitialisationController.UnregisterPostLoadMessageObject(OnPostLoad);
	}
	
	/// <summary>
	/// Looks up the ball, club detector and optional wind controller by tag. If no wind controller
	/// is found, the field keeps its previous value, and LateUpdate checks it for null.
	/// </summary>
	public void Initialise()
	{
		ball = CachedUniqueTagObjectMap.GetObject("Ball").GetComponent<Ball>();
		clubDetector = CachedUniqueTagObjectMap.GetObject("ClubDetector").collider as CapsuleCollider;
		
		GameObject windControllerGameObject = CachedUniqueTagObjectMap.GetObject("WindController");
		if (windControllerGameObject)
		{
			windController = windControllerGameObject.GetComponent<WindController>();
		}
		
		swingCamera = Camera.main;
		
		Reset();
	}
	
	public void Reset()
	{
		swipeEffect.gameObject.SetLayerRecursively(disabledLayerIndex);
	}
	
	public void OnPostLoad()
	{
		Initialise();
	}
	
	/// <summary>
	/// Takes the input's viewport offset from the ball and scales x by the aspect ratio so both
	/// axes use the same units. Screen up becomes world forward, and the result is scaled by
	/// orthographic size, sensitivity and camera-to-ball distance. It is then turned to match the
	/// camera's flattened up. For example, 0.1 viewport above the ball with size 5, sensitivity
	/// 0.016 and distance 100 gives a point 0.8 units from the ball.
	/// </summary>
	Vector3 GetSwingWorldPoint(Vector3 screenPoint)
	{
		Vector3 ballViewpointRelativeToCamera = swingCamera.WorldToViewportPoint(ball.transform.position);
		Vector3 inputViewpointRelativeToCamera = swingCamera.ScreenToViewportPoint(screenPoint);
		Vector3 offsetViewpoint = inputViewpointRelativeToCamera - ballViewpointRelativeToCamera;
		float cameraToBallDistance = Vector3.Distance(ball.transform.position, swingCamera.transform.position);
		
		Vector3 projectedUp = offsetViewpoint;
		projectedUp.x = projectedUp.x * swingCamera.aspect;
		Vector3 worldOffset = projectedUp;
		worldOffset.z = worldOffset.y;

		worldOffset.y = 0f;
		worldOffset = worldOffset * swingCamera.orthographicSize * generalSensitivity;
		Vector3 cameraUp = swingCamera.transform.up;
		cameraUp.y = 0;
		
		// The camera's up has no horizontal part when the camera looks horizontally, so its
		// forward is used instead.
		if (cameraUp.magnitude < 0.001f)
		{
			cameraUp = swingCamera.transform.forward;
		}
		
		Quaternion rotation = Quaternion.LookRotation(cameraUp);
		return ball.transform.position + (rotation * worldOffset * cameraToBallDistance);
		
		
	}
	
	
	/// <summary>
	/// Counts how many of the newest points form a run in one direction. The count starts at the
	/// last two points and walks backwards while each older segment has a non-negative dot with the
	/// newest segment, then is capped at maxSwingPointCount. The caller must have at least two
	/// points. For example, a drag right that then turns back stops at the first segment that
	/// pointed left.
	/// </summary>
	int GetSwingPoints()
	{
		SwingPoint newPoint = swingPoints[swingPoints.Count - 1];
		SwingPoint oldPoint = swingPoints[swingPoints.Count - 2];
		if (Vector3.Distance(oldPoint.point, newPoint.point) < newPointDistanceThreshold)
		{
			return 0;
		}
		
		Vector3 currentDirection = (newPoint.point - oldPoint.point).normalized;
		
		Vector3 mostRecentPoint = oldPoint.point;
		
		pointCount = 2;
		for (int n = swingPoints.Count - 3; n >= 0; n--)
		{
			SwingPoint point = swingPoints[n];
			
			Vector3 deltaDirection;
			
			deltaDirection = (mostRecentPoint - point.point).normalized;
			
			float dotProduct = Vector3.Dot(currentDirection, deltaDirection);
			if (dotProduct < 0)
				break;
			
			mostRecentPoint = point.point;
			pointCount++;
		}
		
		pointCount = Mathf.Min(pointCount, maxSwingPointCount);
		
		return pointCount;
	}
	
	/// <summary>
	/// Casts a sphere, clubThickness times the orthographic size in radius, from the oldest counted
	/// point toward the newest over their distance, against the ball layer. With 8 points and a
	/// count of 5 it starts at index 3, the same start index callers pass to GetHitParameters. The
	/// club detector is also turned to face along the cast.
	/// </summary>
	bool CheckSwingPoints(int pointsCounted)
	{
		SwingPoint newPoint = swingPoints[swingPoints.Count - 1];
		SwingPoint oldPoint = swingPoints[swingPoints.Count - pointsCounted];
		Vector3 direction = (newPoint.point - oldPoint.point).normalized;
		
		Ray ray = new Ray(oldPoint.point, direction);
		
		if (debugDraw)
		{
			Debug.DrawRay(ray.origin, ray.direction * 10f, Color.cyan);
		}
		
		clubDetector.transform.up = Vector3.up;
		clubDetector.transform.forward = ray.direction;
		
		return Physics.SphereCast(ray, clubThickness * swingCamera.orthographicSize, Vector3.Distance(oldPoint.point, newPoint.point), ballLayer.value);
	}
	
	/// <summary>
	/// Places the effect under the finger at the fixed depth and faces it from the touch's mapped
	/// world point toward the ball. The ball's own screen point maps back to the ball's position.
	/// With blend set, it turns only 20% of the way each call.
	/// </summary>
	void ResetSwipeEffect(Vector3 inputPosition, bool blend)
	{
		inputPosition.z = clubOffsetFromCamera;

		Vector3 position = swingCamera.ScreenToWorldPoint(inputPosition);
		swipeEffect.transform.position = position;
		
		Vector3 touchWorldPoint = GetSwingWorldPoint(inputPosition);
		Vector3 ballScreenPoint = swingCamera.WorldToScreenPoint(ball.transform.position);
		
		Vector3 ballWorldPoint = GetSwingWorldPoint(ballScreenPoint);
		
		lastTargetDirection = ballWorldPoint - touchWorldPoint;
		targetRotation = Quaternion.LookRotation(lastTargetDirection.normalized);
		
		if (blend)
		{
			swipeEffect.transform.rotation = Quaternion.Slerp(swipeEffect.transform.rotation, targetRotation, 0.2f);
		}
		else
		{
			swipeEffect.transform.rotation = targetRotation;
		}
	}
	
	/// <summary>
	/// Follows the finger. Once there is more than one point and the swing is long enough, it faces
	/// along the hit direction; otherwise it keeps the last direction. A direction pointing behind
	/// the current facing is flipped, so a reversed stroke does not spin the effect halfway round.
	/// </summary>
	void UpdateSwipeEffect(HitParameters hitParameters, Vector3 inputPosition, bool pointAdded, List<SwingPoint> swing)
	{
		inputPosition.z = clubOffsetFromCamera;
		Vector3 position = swingCamera.ScreenToWorldPoint(inputPosition);
		
		swipeEffect.transform.position = position;
		
		Vector3 hitDirection = hitParameters.hitDirection;
		
		Vector3 _targetDirection = lastTargetDirection;

		if (swing.Count > 1 && hitParameters.swingDistance > swingDistanceMin)
		{
			_targetDirection = hitDirection.normalized;
		}

		float dotFacing = Vector3.Dot(_targetDirection, swipeEffect.transform.forward);
		if (dotFacing < 0)
		{
			_targetDirection = -_targetDirection;
		}

		targetRotation = Quaternion.LookRotation(_targetDirection.normalized);
		
		lastTargetDirection = _targetDirection;
		swipeEffect.transform.rotation = Quaternion.Slerp(swipeEffect.transform.rotation, targetRotation, 0.2f);

		
	}

	
	/// <summary>
	/// Always stores the first point. Later points are stored only when they are at least
	/// newPointDistanceThreshold from the last one; with 0.2, a point 0.15 away is dropped and
	/// false is returned.
	/// </summary>
	bool AddSwingPoint(Vector3 inputPosition)
	{
		SwingPoint newPoint;
		newPoint.point = GetSwingWorldPoint(inputPosition);
		
		bool pointAdded = false;
		if (swingPoints.Count == 0)
		{
			pointAdded = true;
		}
		else
		{
			float distance = Vector3.Distance(swingPoints[swingPoints.Count - 1].point, newPoint.point);
			if (distance >= newPointDistanceThreshold)
			{
				pointAdded = true;
			}
		}
		
		
		if (pointAdded)
		{
			newPoint.time = Time.time;
			swingPoints.Add(newPoint);
		}
		
		return pointAdded;
	}
	
	bool PointInBall(Vector3 worldPosition, float radius)
	{
		return Physics.CheckSphere(worldPosition, radius, (int)ballLayer);
	}
	
	/// <summary>
	/// Measures the world length of viewPortInputRadius at the club depth, multiplies it by
	/// clubWidth and never lets it fall below 1. That value then sets the detector height, trail
	/// widths and effect scale from the stored values. For example, an 8-unit span with width 0.5
	/// gives 4.
	/// </summary>
	void UpdateInputRadius()
	{
		Vector3 centrePoint = new Vector3(0.5f, 0.5f, clubOffsetFromCamera);
		centrePoint = swingCamera.ViewportToWorldPoint(centrePoint);
		
		Vector3 radiusEdgePoint = new Vector3(0.5f, 0.5f + viewPortInputRadius, clubOffsetFromCamera);
		radiusEdgePoint = swingCamera.ViewportToWorldPoint(radiusEdgePoint);
		
		usedInputRadius = Mathf.Max(1f, Vector3.Distance(centrePoint, radiusEdgePoint) * clubWidth);
		clubDetector.height = usedInputRadius;
		
		clubTrail.startWidth = initialClubTrailStartWidth * clubDetector.height;
		clubTrail.endWidth = initialClubTrailEndWidth * clubDetector.height;
		
		swipeEffect.localScale = initialSwipeEffectLocalScale * usedInputRadius;
	}
	
	/// <summary>
	/// Runs the single-swing machine after all Update calls, then shows the wind indicator only for
	/// the wedge, and only when a wind controller was found.
	/// </summary>
	void LateUpdate()
	{
		SingleSwingUpdate();
		
		
		if (windController != null)
		{
			if (clubType == ClubType.PitchingWedge)
			{
				windController.windIndicator.gameObject.SetActiveRecursivelyNoAlloc(true);
			}
			else
			{
				windController.windIndicator.gameObject.SetActiveRecursivelyNoAlloc(false);
			}
		}
		
		
	}
	
	private bool ScreenPointInClub(Vector3 screenPoint)
	{
		Ray ray = swingCamera.ScreenPointToRay(screenPoint);
		return Physics.Raycast(ray, float.MaxValue, (int)swingDetectorLayer);
	}
	

	
	/// <summary>
	/// Works in viewport units with x scaled by the aspect ratio. At aspect 16:9 and radius 0.1, a
	/// touch 0.05 viewport right of the reticule is 0.089 away and counts as inside. Debug lines
	/// are drawn here for 10 seconds whether or not debugDraw is set.
	/// </summary>
	private bool ScreenPointInClubReticule(Vector3 screenPoint)
	{
		Vector3 viewportPoint = swingCamera.WorldToViewportPoint(swipeEffect.position);
		Vector3 screenViewportPoint = swingCamera.ScreenToViewportPoint(screenPoint);
		
		Debug.DrawLine(swipeEffect.position, swingCamera.ViewportToWorldPoint(viewportPoint + new Vector3(viewPortInputRadius / swingCamera.aspect, 0f, 0f)), Color.white, 10f);
		Debug.DrawLine(swipeEffect.position, swingCamera.ViewportToWorldPoint(viewportPoint + new Vector3(0f, viewPortInputRadius, 0f)), Color.white, 10f);
		
		viewportPoint.z = 0;
		screenViewportPoint.z = 0;
		
		viewportPoint.x *= swingCamera.aspect;
		screenViewportPoint.x *= swingCamera.aspect;
		
		float viewportDistance = Vector3.Distance(screenViewportPoint, viewportPoint);
		if (viewportDistance < viewPortInputRadius)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Reapplies the current state to refresh the reticule, then stores the touch and its offset to
	/// the reticule and clears the old swing. On the aim path, ResetSwipeEffect runs first, so the
	/// offset is measured to the newly placed reticule.
	/// </summary>
	private void ResetStateVariables(Vector3 inputPosition)
	{
		stateLocked = false;
		ChangeState(twoStepSwingState, stateLocked);
		initialTouchPoint = inputPosition;
		Vector3 clubSwingScreenPoint = swingCamera.WorldToScreenPoint(swipeEffect.position);
		clubSwingScreenPoint.z = 0;
		initialOffset = clubSwingScreenPoint - initialTouchPoint;
		swingPoints.Clear();
		
	}
	
	
	/// <summary>
	/// Complete and Canceled share a texture. A null texture hides the reticule. Because the
	/// texture is set on the shared material, every renderer using that material changes too.
	/// </summary>
	private void ChangeState(TwoStepSwingState newState, bool locked)
	{
		twoStepSwingState = newState;
		
		Texture reticuleTexture = null;
		switch(newState)
		{
			case TwoStepSwingState.Idle:
				reticuleTexture = inputTextureIdle;
				break;
			case TwoStepSwingState.Aim:
				reticuleTexture = inputTextureAim;
				break;
			case TwoStepSwingState.Swing:
				reticuleTexture = inputTextureSwing;
				break;
			case TwoStepSwingState.AfterTouch:
				reticuleTexture = inputTextureAfterTouch;
				break;
			case TwoStepSwingState.Complete:
			case TwoStepSwingState.Canceled:
				reticuleTexture = inputTextureComplete;
				break;
		}
		
		if (reticuleTexture != null)
		{
			clubReticuleRenderer.enabled = true;
			clubReticuleRenderer.sharedMaterial.SetTexture("_MainTex", reticuleTexture);
		}
		else
		{
			clubReticuleRenderer.enabled = false;
		}
	}

	void TwoStepSwingUpdate()
	{		
		List<InputData> _inputData = InputManager.inputData;
		
		
		UpdateInputRadius();
		
		switch (twoStepSwingState)
		{
		case TwoStepSwingState.Idle:
			
			if (_inputData.Count == 1)
			{
				bool swipeEffectHandled = false;
				// When the effect was hidden until this frame, the swing branch is skipped and the
				// touch always starts in Aim.
				if (swipeEffect.gameObject.layer == disabledLayerIndex)
				{
					swipeEffectHandled = true;
					swipeEffect.gameObject.SetLayerRecursively(swipeEffectLayer);
				}
				
				directionIndicator.enabled = true;
				takingShot = true;
				clubTrail.time = 0;
				if (!_inputData[0].processed && _inputData[0].phase == TouchPhase.Began)
				{
					debugDrawColour = Color.blue;
					
					if (!swipeEffectHandled && ScreenPointInClub(_inputData[0].position))
					{
						ResetStateVariables(_inputData[0].position);
						ChangeState(TwoStepSwingState.Swing, stateLocked);
					}
					else
					{
						ResetSwipeEffect(_inputData[0].position + intialPlacementOffset * swingCamera.pixelHeight, false);
						ResetStateVariables(_inputData[0].position);
						ChangeState(TwoStepSwingState.Aim, stateLocked);
					}
					_inputData[0].processed = true;
				}
			}
			break;
		case TwoStepSwingState.Aim:
			
			directionIndicator.enabled = true;
			clubTrail.time = 0;
			
			if (_inputData.Count == 0)
			{
				ChangeState(TwoStepSwingState.Idle, stateLocked);
			}
			else
			{
				// The reticule moves by the finger's delta times 0.2 times the smoothed finger
				// speed, so slow drags move it less than in proportion.
				initialBallScreenPoint = swingCamera.WorldToScreenPoint(ball.transform.position);
				initialBallScreenPoint.z = 0f;
				float adjustmentAmount = 0.2f;
				Vector3 currentScreenPos = swingCamera.WorldToScreenPoint(swipeEffect.transform.position);
				currentScreenPos.z = 0;
				
				// Calculate a modifier based on how fast the user is moving their finger.
				float deltaDot = Vector3.Dot(_inputData[0].deltaPosition, lastInputDelta);
				// Check if direction changed wildly, if so reset the blend result.
				if (deltaDot < -0.3f)
				{
					aimVelocity = aimVelocityBlend = 0;
				}
				// Eases toward this frame's delta length over about half a second.
				aimVelocity = Mathf.SmoothDamp(aimVelocity, _inputData[0].deltaPosition.magnitude, ref aimVelocityBlend, 0.5f);
				lastInputDelta = _inputData[0].deltaPosition;
				Vector3 newScreenPosition = currentScreenPos + _inputData[0].deltaPosition * adjustmentAmount * aimVelocity;
				
				Vector3 viewportPoint = newScreenPosition;
				// Keeps only the direction from the ball and sets the distance to
				// clubDistanceToBall times pixel height; 0.2 on a 1000 px screen gives 200 px. A
				// zero offset returns at once, leaving the touch unprocessed and skipping the
				// debug drawing.
				if (limitDistanceFromBall)
				{
					
					Vector3 offset = viewportPoint - initialBallScreenPoint;
					if (offset.magnitude == 0)
					{
						return;
					}

					float clubToBallDistance = clubDistanceToBall * swingCamera.pixelHeight;
					viewportPoint = initialBallScreenPoint + offset.normalized * clubToBallDistance;
				}
				
				ResetSwipeEffect(viewportPoint, false);
				
				_inputData[0].processed = true;
			}
			break;
		case TwoStepSwingState.Swing:
			// Swing state, re-use position offsets to track.
			directionIndicator.enabled = false;
			clubTrail.time = initialClubTrailTime;
			
			if (_inputData.Count != 1)
			{
				ChangeState(TwoStepSwingState.Idle, stateLocked);
				debugDrawColour = Color.red;
			}
			else if (_inputData.Count == 1)
			{
				if (_inputData[0].processed)
				{
					ChangeState(TwoStepSwingState.Idle, stateLocked);
					debugDrawColour = Color.red;
				}
				else
				{
					// The touch, shifted by the start offset, is projected onto the line from the
					// ball's screen point through the reticule. With the reticule 100 px right of
					// the ball and the touch 50 px right and 30 px up, the dot is 0.5 and the
					// point lands 50 px right of the ball.
					initialAimScreenPoint = swingCamera.WorldToScreenPoint(swipeEffect.position);
					initialAimScreenPoint.z = 0;
					
					Vector3 aimToTouchPosition = initialOffset + _inputData[0].position;
					
					Vector3 aimToBallPosition = initialAimScreenPoint - initialBallScreenPoint;
					Vector3 touchOffsetToBall = aimToTouchPosition - initialBallScreenPoint;
					
					float dotProduct = Vector3.Dot(aimToBallPosition.normalized, touchOffsetToBall / aimToBallPosition.magnitude);
					
					Vector3 transformedTouch = initialBallScreenPoint + aimToBallPosition * dotProduct;
					
					// The ball's screen point is refreshed after the projection, so each frame
					// projects against the value from the previous frame or from Aim.
					initialBallScreenPoint = swingCamera.WorldToScreenPoint(ball.transform.position);
					initialBallScreenPoint.z = 0;
					
					bool pointAdded = AddSwingPoint(transformedTouch);
					if (swingPoints.Count > 1)
					{
						int pointsCounted = GetSwingPoints();
					
						int startIndex = swingPoints.Count - pointsCounted;
						int endIndex = swingPoints.Count - 1;
						
						
						// Skips any run whose indexes would fall outside the list or collapse to a
						// single point.
						if (startIndex >= 0 && endIndex > 0 && endIndex > startIndex)
						{
							hitParameters = GetHitParameters(swingPoints, startIndex, endIndex);
							UpdateSwipeEffect(hitParameters, transformedTouch, pointAdded, swingPoints);
						
							if (pointsCounted >= swingPointsThreshold)
							{
								if (CheckSwingPoints(pointsCounted))
								{
									ChangeState(TwoStepSwingState.AfterTouch, stateLocked);
									afterTouchStartTime = Time.time;
									debugDrawColour = Color.green;
									HitBall(hitParameters);
								}
							}
						}
					}
					else
					{
						ResetSwipeEffect(transformedTouch, true);
					}
					
					_inputData[0].processed = true;
				}
			}
			break;
		case TwoStepSwingState.Canceled:
			
			if (_inputData.Count == 0)
			{
				ChangeState(TwoStepSwingState.Idle, stateLocked);
				debugDrawColour = Color.red;
			}
			break;
		// Keeps projecting with the reticule and ball points frozen at the hit. The shot completes
		// when the finger lifts or the run drops below the threshold, and after-touch is added
		// only for new points within the time limit.
		case TwoStepSwingState.AfterTouch:
			
			if (_inputData.Count == 0)
			{
				ChangeState(TwoStepSwingState.Complete, stateLocked);
			}
			else
			{
				Vector3 aimToTouchPosition = initialOffset + _inputData[0].position;				
				Vector3 aimToBallPosition = initialAimScreenPoint - initialBallScreenPoint;
				Vector3 touchOffsetToBall = aimToTouchPosition - initialBallScreenPoint;
				
				float dotProduct = Vector3.Dot(aimToBallPosition.normalized, touchOffsetToBall / aimToBallPosition.magnitude);
				
				Vector3 transformedTouch = initialBallScreenPoint + aimToBallPosition * dotProduct;
				
				bool pointAdded = AddSwingPoint(transformedTouch);
				if (swingPoints.Count > 1)
				{
					int pointsCounted = GetSwingPoints();
					if (pointsCounted < swingPointsThreshold)
					{
						ChangeState(TwoStepSwingState.Complete, stateLocked);
					}
					else
					{
						UpdateSwipeEffect(hitParameters, transformedTouch, false, swingPoints);
						if (pointAdded && afterTouchStartTime + afterTouchTimeLimit > Time.time)
						{
							AddAfterTouch(hitParameters, swingPoints);
						}
					}
				}
				
				_inputData[0].processed = true;
			}
			
			break;
			
		// Clears the shot flag and hides the effect. It returns to Idle only once no touches
		// remain and the ball's speed is below 1.
		case TwoStepSwingState.Complete:
			takingShot = false;
			swipeEffect.gameObject.SetLayerRecursively(disabledLayerIndex);
			
			
			if (_inputData.Count == 0)
			{
				if (ball.ballRigidbody.velocity.magnitude < 1)
				{
					ChangeState(TwoStepSwingState.Idle, stateLocked);
				}
			}
			
			break;
		}
		
		if (debugDraw)
		{
			for (int i = 1; i < swingPoints.Count; i++)
			{
				Debug.DrawLine(swingPoints[i - 1].point, swingPoints[i].point, debugDrawColour);
			}
		}
	}
	
	/// <summary>
	/// The swing starts anywhere the finger lands and uses raw touch positions, without the aim
	/// projection.
	/// </summary>
	void SingleSwingUpdate()
	{
		List<InputData> _inputData = InputManager.inputData;
		
		UpdateInputRadius();
		
		switch (singleSwingState)
		{
		case SingleSwingState.Idle:
			
			if (_inputData.Count == 1)
			{
				if (!_inputData[0].processed)
				{
					// A new unprocessed touch starts a fresh path. The effect snaps when the touch
					// has just begun and blends when it was already moving.
					swingPoints.Clear();
					debugDrawColour = Color.blue;
					singleSwingState = SingleSwingState.Tracking;
					AddSwingPoint(_inputData[0].position);
					_inputData[0].processed = true;
					ResetSwipeEffect(_inputData[0].position, _inputData[0].phase != TouchPhase.Began);
					clubTrail.time = 0;
				}
			}
			else
			{
				swipeEffect.gameObject.SetLayerRecursively(disabledLayerIndex);
				
			}
			break;
		case SingleSwingState.Tracking:	
			
			swipeEffect.gameObject.SetLayerRecursively(swipeEffectLayer);
			
			// Any touch count other than one, or a touch something else already handled, ends
			// tracking. The old points stay in place until the next touch clears them.
			if (_inputData.Count != 1)
			{
				singleSwingState = SingleSwingState.Idle;
				debugDrawColour = Color.red;
			}
			else if (_inputData.Count == 1)
			{
				if (_inputData[0].processed)
				{
					singleSwingState = SingleSwingState.Idle;
					debugDrawColour = Color.red;
				}
				else
				{
					bool pointAdded = AddSwingPoint(_inputData[0].position);
					if (swingPoints.Count > 1)
					{
						int pointsCounted = GetSwingPoints();
					
						int startIndex = swingPoints.Count - pointsCounted;
						int endIndex = swingPoints.Count - 1;
						
						
						if (startIndex >= 0 && endIndex > 0 && endIndex > startIndex)
						{
							// Drops the swing when the newest point is older than the timeout, or
							// when the run is not heading at the ball. The dot is not normalised:
							// a run moving 1 unit straight toward a ball 2 units ahead scores 2
							// and passes the 0.8 default, while a sideways run scores 0.
							if (swingPoints[endIndex].time + swingPointDistanceTimeout < Time.time
								|| Vector3.Dot(ball.transform.position - swingPoints[endIndex].point, swingPoints[endIndex].point - swingPoints[startIndex].point) < swingDotThreshold)
							{
								singleSwingState = SingleSwingState.Idle;
								debugDrawColour = Color.red;
								ResetSwipeEffect(_inputData[0].position, true);
								clubTrail.time = 0;
							}
							else
							{
								hitParameters = GetHitParameters(swingPoints, startIndex, endIndex);
							
								if (pointsCounted >= swingPointsThreshold && hitParameters.swingDistance > swingDistanceMin)
								{
									clubTrail.time = initialClubTrailTime;
									UpdateSwipeEffect(hitParameters, _inputData[0].position, pointAdded, swingPoints);
									if (CheckSwingPoints(pointsCounted))
									{
										singleSwingState = SingleSwingState.AfterTouch;
										afterTouchStartTime = Time.time;
										debugDrawColour = Color.green;
										HitBall(hitParameters);
									}
								}
								else
								{
									// A run too short or too small only re-aims the effect at the
									// ball and hides the trail.
									clubTrail.time = 0;
									ResetSwipeEffect(_inputData[0].position, true);
								}
							}
						}
					}
					else
					{
						clubTrail.time = 0;
						ResetSwipeEffect(_inputData[0].position, true);
					}
					
					_inputData[0].processed = true;
				}
				
				
				
			}
			break;
		case SingleSwingState.Canceled:
			swipeEffect.gameObject.SetLayerRecursively(disabledLayerIndex);
			
			if (_inputData.Count == 0)
			{
				singleSwingState = SingleSwingState.Idle;
				debugDrawColour = Color.red;
			}
			break;
		case SingleSwingState.AfterTouch:
			
			if (_inputData.Count == 0)
			{
				singleSwingState = SingleSwingState.Complete;
			}
			else
			{
				
				bool pointAdded = AddSwingPoint(_inputData[0].position);
				if (swingPoints.Count > 1)
				{
					int pointsCounted = GetSwingPoints();
					if (pointsCounted < swingPointsThreshold)
					{
						singleSwingState = SingleSwingState.Complete;
					}
					else
					{
						UpdateSwipeEffect(hitParameters, _inputData[0].position, false, swingPoints);
						if (pointAdded && afterTouchStartTime + afterTouchTimeLimit > Time.time)
						{
							AddAfterTouch(hitParameters, swingPoints);
						}
					}
					
					// The touch is marked processed only once at least two points exist.
					_inputData[0].processed = true;
				}
			}
			
			break;
			
		case SingleSwingState.Complete:
			
			swipeEffect.gameObject.SetLayerRecursively(disabledLayerIndex);
			
			if (_inputData.Count == 0)
			{
				if (ball.ballRigidbody.velocity.magnitude < 1)
				{
					singleSwingState = SingleSwingState.Idle;
				}
			}
			break;
		}


		if (debugDraw)
		{
			for (int i = 1; i < swingPoints.Count; i++)
			{
				Debug.DrawLine(swingPoints[i - 1].point, swingPoints[i].point, debugDrawColour);
			}
		}
	}
	
	
	/// <summary>
	/// Speed is the run's length over its duration, with the duration floored at 0.0166 s. Force is
	/// that speed times both sensitivities, clamped to the club cap. For example, 2 units in 0.1 s
	/// gives 20, which the putter's cap cuts to 10. The wedge direction is tilted up while keeping
	/// its length.
	/// </summary>
	HitParameters GetHitParameters(List<SwingPoint> swing, int startIndex, int endIndex)
	{
		SwingPoint segEnd = swing[endIndex];
		SwingPoint segStart = swing[startIndex];
		
		Vector3 direction = segEnd.point - segStart.point;
		float distance = direction.magnitude;
		float time = segEnd.time - segStart.time;
		if (time <= 0.0166f)
		{
			time = 0.0166f;
		}

		float speed = distance / time;

		float force = speed * swingSensitivity * GetClubSensitivity();
		force = Mathf.Clamp(force, 0, maxCombinedForce * GetClubMaxForceScalar());

		if (clubType == ClubType.PitchingWedge)
		{
			direction = Vector3.RotateTowards(direction, Vector3.up, Mathf.Deg2Rad * pitchingWedgeAngle, 0);
		}

		hitParameters.Initialise(direction, force, distance, 0);
		
		return hitParameters;
	}
	
	/// <summary>
	/// VelocityChange adds the hit directly to velocity, ignoring mass. The contact is then
	/// reported with the normal opposite the hit, a point one radius from the ball centre along the
	/// hit direction, and the negated hit as relative velocity.
	/// </summary>
	void HitBall(HitParameters hitParameters)
	{
		Vector3 hitForce = hitParameters.hitDirection * hitParameters.hitForce;
		
		ball.ballRigidbody.AddForce(hitForce, ForceMode.VelocityChange);
		
		SurfaceCollisionParameters sp = new SurfaceCollisionParameters();
		sp.collider1 = ball.ballCollider;
		sp.normal1 = -hitParameters.hitDirection;
		sp.relativeVelocity = -hitForce;
		sp.point = ball.transform.position + (ball.ballCollider.radius * hitParameters.hitDirection);
		SurfaceCollisionManager.OnSurfaceCollision(new Surface.SurfacePair(clubSurface, ball.ballSurface), sp);
	}
	
	private float GetClubSensitivity()
	{
		if (clubType == ClubType.PitchingWedge)
		{
			return pitchingWedgeSensitivity;
		}
		return putterSensitivity;
	}
	
	private float GetClubMaxForceScalar()
	{
		if (clubType == ClubType.PitchingWedge)
		{
			return pitchingWedgeMaxForceScalar;
		}
		return putterMaxForceScalar;
	}
	
	/// <summary>
	/// Takes the newest segment's speed, with its time floored as in GetHitParameters, times the
	/// frame time. It keeps only the part that agrees with the hit, using an unnormalised dot, and
	/// adds it to the running total. When the total exceeds the cap, this frame's push is reduced
	/// by the excess, but not below 0. For example, with cap 10, hit 9 and a total of 1.5 after
	/// adding 0.8, the push drops to 0.3.
	/// </summary>
	void AddAfterTouch(HitParameters hitParameters, List<SwingPoint> swing)
	{
		SwingPoint segEnd = swing[swing.Count - 1];
		SwingPoint segStart = swing[swing.Count - 2];
		
		Vector3 direction = segEnd.point - segStart.point;
		float distance = direction.magnitude;
		float time = segEnd.time - segStart.time;
		if (time <= 0.0166f)
		{
			time = 0.0166f;
		}

		float speed = (distance / time) * Time.deltaTime;

		speed *= Mathf.Max(0, Vector3.Dot(direction, hitParameters.hitDirection)) * afterTouchSensitivity * GetClubSensitivity();

		hitParameters.afterTouchForce += speed;

		float scaledMaxForce = maxCombinedForce * GetClubMaxForceScalar();
		float overLimitSpeedAmount = scaledMaxForce - (hitParameters.hitForce + hitParameters.afterTouchForce);
		if (overLimitSpeedAmount < 0)
		{
			speed += overLimitSpeedAmount;

			if (speed < 0)
			{
				speed = 0;
			}
		}


		// The push follows the ball's current motion. The putter drops the vertical part, and a
		// ball at rest gets a zero direction, so no push is applied.
		Vector3 dir = ball.ballRigidbody.velocity;
		if (clubType == ClubType.Putter)
		{
			dir.y = 0;
		}

		ball.ballRigidbody.AddForce(dir.normalized * speed, ForceMode.VelocityChange);
	}
}
