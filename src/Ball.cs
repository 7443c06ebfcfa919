/*
 * Runs the golf ball through each shot. Hit starts HitCoroutine, which waits one physics step,
 * charges any power ball, applies the hit as a velocity change and picks a speed trail.
 * FixedUpdate then counts down bonus power and stops simulation once the ball lingers near one
 * spot for STOP_TIMEOUT, or once FORCE_REST_TIME runs out. StopSimulating makes the rigidbody
 * kinematic and raises onBallFinishedSimulating. Spawn, Hide, Show, SetPosition and ResetBall
 * handle visibility, trails and kinematic state between shots. The power-ball type and its counted
 * flag live on the turn recorder's current hole, or on the replaying hole during full replays.
 */
using UnityEngine;
using System.Collections;

public class Ball : MonoBehaviour
{
	//forces the ball to stop simulating after this time
	private const float FORCE_REST_TIME = 10.0f;
	/// <summary>
	/// Seconds the non-kinematic ball must stay within 0.07 units of restCheckPosition before
	/// FixedUpdate stops the simulation.
	/// </summary>
	private const float STOP_TIMEOUT = 0.4f;
	private const float DISCRETE_TIMEOUT = 0.2f;
	
	public SphereCollider         ballCollider;
	public Rigidbody              ballRigidbody;
	
	public Surface                ballSurface;
	public BallOnSurface          ballOnSurface;
	public BallOnWaterEnter       ballOnWaterSurface;
	public BallOnSandEnter        ballOnSandSurface;
	
	public Renderer               ballRenderer;
	
	public Renderer[]             hideRenderers;
	public Renderer[]             darkenHideRenderers;
	
	public TrailManager           ballTrailManager;
	
	public Renderer               ballShadowRenderer;
	public BallOnHoleEdge         ballOnHoleEdge;
	public BallOnHoleEnter        ballOnHoleEnter;
	
	public GameObject             ballInHoleEffectPrefab;
	public GameObject             ballSpawnEffect;
	
	public Texture                darkenTexture;
	public RotationFromLinearVelocity rotationFromLinearVelocity;
	
	public TrailManager           speedTrailManager;
	
	public GameObject             powerTrail;
	public GameObject             fastTrail;
	public GameObject             mediumTrail;
	public GameObject             slowTrail;
	
	/// <summary>
	/// These are compared with the hit-force magnitude in HitCoroutine: above fastTrailThreshold
	/// uses fastTrail, otherwise above mediumTrailThreshold uses mediumTrail, otherwise slowTrail.
	/// </summary>
	public float                  fastTrailThreshold;
	public float                  mediumTrailThreshold;
	
	/// <summary>
	/// Rigidbody speed below which FixedUpdate switches a moving ball to slowTrail, but only while
	/// less than 3.75 seconds of bonus power remain.
	/// </summary>
	public float                  trailOffThreshold;
	
	public Golfer                 golfer;
	
	//power ball stuff
	public GameObject             floaterEffectPrefab;
	public GameObject             gemMagnetEffectPrefab;
	
	public GameObject             offRoadMesh;
	public GameObject             offRoadOutlineMesh;
	public GameObject             offRoadTrail;
	/// <summary>
	/// Sand trail prefab captured in Awake so TurnOffPowerBallEffect can restore it after a
	/// SandBall swap.
	/// </summary>
	private GameObject            defaultSandTrail;
	public GameObject             ballOutlineMesh;
	private int                   disabledLayer;
	private int                   defaultOutlineLayer;
	
	public enum PowerBallType
	{
		Normal,
		Floater,
		GemMagnet,
		SandBall
	}
		
	/// <summary>
	/// The single pooled floater or magnet effect parented to the ball, returned to the pool by
	/// TurnOffPowerBallEffect.
	/// </summary>
	private GameObject            currentEffect;
	/// <summary>
	/// True between Spawn and ResetBall; SetPowerBallType rebuilds effects only while it is set.
	/// </summary>
	private bool                  spawned          = false;
	
	
	
	
	//for timing order of ball response to kinematic push
	public static event System.Action onBallFinishedSimulating;

	public LayerMask collisionLayers;
	
	private float bonusPowerTime;
	/// <summary>
	/// Fraction of the hit's bonus time still left. For example, a 2-second bonus stores 0.5 as the
	/// inverse, so this reads 1 at the hit and 0.5 after one second of simulated steps; after
	/// StopSimulating it reads 0.
	/// </summary>
	public float BonusPower {
		get { return bonusPowerTime*inverseInitialBonusPowerTime; }
	}
	private float inverseInitialBonusPowerTime = 1.0f;
	
	private Vector3  restCheckPosition = Vector3.zero;
	
	/// <summary>
	/// Hit-force magnitude from HitCoroutine. FixedUpdate clears it on the first simulating step
	/// with no bonus time left, and StopSimulating and ResetBall clear it too.
	/// </summary>
	private float             initialSpeed     = 0.0f;
	public  float             InitialSpeed {
		get { return initialSpeed; }
	}
	
	private float             ballSunkTime     = 0.0f;
	
	public  TurnRecorder      turnRecorder     = null;
	public  TurnRecorder      TurnRecorder {
		get { return turnRecorder; }
		set { turnRecorder = value; }
	}
	
	private Texture           normalTexture;
	

	private bool ballSimulating = false;
	public bool BallSimulating { get {return ballSimulating;} }
	
	
	
	private float          forceRestTimer   = 0.0f;
	private float          stopTimer        = 0.0f;
	
	
	
	/// <summary>
	/// Arms the force-rest timer and hands the ball to physics with continuous detection. Trails
	/// start only if none is running, so a trail already begun by SetPosition or Show is kept.
	/// </summary>
	public void         StartSimulating()
	{
		forceRestTimer = FORCE_REST_TIME;
		ballSimulating = true;
		ballRigidbody.isKinematic = false;
		ballRigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic; 
		
		//hack to make sure the ball is always colliding with whatever its first hitforce put it overlapping with
		ballCollider.enabled = false;
		ballCollider.enabled = true;
		
		if(ballTrailManager.HasTrail()==false)
		{
			ballTrailManager.StartNewTrail();
		}
		if(speedTrailManager.HasTrail()==false)
		{
			speedTrailManager.StartNewTrail();
		}
	}
	
	public void         StopSimulating()
	{
		// Cancels a HitCoroutine that may still be waiting for its physics step, so it cannot
		// restart the ball after this stop.
		StopAllCoroutines();
		
		ballSimulating = false;
		ballRigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		ballRigidbody.isKinematic = true;
		// Clears bonus and speed so BonusPower and InitialSpeed read 0 between shots.
		bonusPowerTime = 0.0f;
		inverseInitialBonusPowerTime = 1.0f;
		initialSpeed = 0.0f;
		
		if(onBallFinishedSimulating != null)
		{
			onBallFinishedSimulating();
			if(golfer != null)
			{
				golfer.ShotFinished();
			}
		}
	}
	
	/// <summary>
	/// Captures the defaults that LightenBall and TurnOffPowerBallEffect restore, before any
	/// power-ball swap can change them.
	/// </summary>
	void Awake()
	{
		disabledLayer = LayerMask.NameToLayer("Disabled");
		
		normalTexture = ballRenderer.material.GetTexture("_SecondTex");
		
		defaultOutlineLayer = ballOutlineMesh.layer;
		defaultSandTrail = ballOnSandSurface.sandTrailManager.trailPrefab;
	}
	
	public Vector3		GetBottomOfBallPosition()
	{
		return transform.position - Vector3.up*ballCollider.radius;
	}
	
	public void			TweenPosition(Vector3 newPosition)
	{
		ballRigidbody.isKinematic = true;
		transform.position = newPosition;
	}
	
	public void			SetPosition(Vector3 newPosition)
	{
		// Both trails end before the teleport so no trail spans the jump; only the ball trail
		// restarts here, and only if the ball is visible.
		ballTrailManager.EndTrail();
		speedTrailManager.EndTrail();
		ballRigidbody.isKinematic = true;
		
		transform.position = newPosition;
		
		if(IsVisible == true)
		{
			ballTrailManager.StartNewTrail();
		}
	}

    public bool IsVisible
    {
        get
        {
            return ballRenderer.enabled;
        }
    }
	
	public void Hide()
	{
		for(int i=0; i<hideRenderers.Length; i++)
		{
			hideRenderers[i].enabled = false;
		}
		
		// Pooled effects are released while the ball is hidden; Show rebuilds them.
		TurnOffPowerBallEffect();
		
		ballTrailManager.EndTrail();
		speedTrailManager.EndTrail();
	}
	
	public void Show()
	{
		for(int i=0; i<hideRenderers.Length; i++)
		{
			hideRenderers[i].enabled = true;
		}
		
		// Passing false means a power-ball effect comes back only once the power ball has been
		// counted, whereas Spawn shows it regardless.
		SetPowerBallEffects (false);
		
		ballTrailManager.StartNewTrail();
		speedTrailManager.StartNewTrail();
	}

	public void         Spawn(Vector3 spawnPosition)
	{
		for(int i=0; i<hideRenderers.Length; i++)
		{
			hideRenderers[i].enabled = true;
		}

		ballTrailManager.KillTrail();
		speedTrailManager.KillTrail();
		
		transform.position = spawnPosition;
		// The ball arrives kinematic; a shot makes it dynamic through StartSimulating.
		ballRigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		ballRigidbody.isKinematic = true;
		
		gameObject.SetActiveRecursivelyNoAlloc(true);
		ballShadowRenderer.enabled = true;
		
		gameObject.SendMessage("OnBallSpawn", SendMessageOptions.DontRequireReceiver);
		
		SetPowerBallEffects(true);

		spawned = true;
	}
	
	private void                TurnOffPowerBallEffect()
	{
		if(currentEffect != null)
		{
			ObjectPoolManager.DestroyPooled(currentEffect);
			currentEffect = null;
		}
		
		offRoadMesh.layer = disabledLayer;
		offRoadOutlineMesh.layer = disabledLayer;
		ballOutlineMesh.layer = defaultOutlineLayer;
		ballOnSandSurface.sandTrailManager.trailPrefab = defaultSandTrail;
	}
	
	/// <summary>
	/// Always clears first, so a change of type leaves at most one attached effect. With
	/// ignoreCounted true, the type shows even before it is counted; a spawn effect plays on every
	/// call.
	/// </summary>
	public void SetPowerBallEffects(bool ignoreCounted)
	{
		TurnOffPowerBallEffect();
		
		PowerBallType ptype = GetPowerBallType(ignoreCounted);
		
		if(ptype == PowerBallType.Floater && floaterEffectPrefab != null)
		{
			currentEffect = ObjectPoolManager.InstantiatePooled(floaterEffectPrefab, transform.position, Quaternion.identity);
			currentEffect.transform.parent = transform;
		}
		
		if(ptype == PowerBallType.GemMagnet && gemMagnetEffectPrefab != null)
		{
			currentEffect = ObjectPoolManager.InstantiatePooled(gemMagnetEffectPrefab, transform.position, Quaternion.identity);
			currentEffect.transform.parent = transform;
		}
		
		if(ptype == PowerBallType.SandBall)
		{
			// SandBall swaps meshes instead of adding an effect: the off-road mesh takes the
			// ball's layer, and the normal outline is hidden on disabledLayer.
			offRoadMesh.layer = gameObject.layer;
			offRoadOutlineMesh.layer = defaultOutlineLayer;
			ballOutlineMesh.layer = disabledLayer;
			ballOnSandSurface.sandTrailManager.trailPrefab = offRoadTrail;
		}
		
		CreateSpawnEffect();
	}

	public void CreateSpawnEffect()
	{
		if (ballSpawnEffect != null)
		{
			GameObject go = ObjectPoolManager.InstantiatePooled(ballSpawnEffect, transform.position, Quaternion.identity);
			go.transform.parent = transform;
		}
	}
	
	public void BallInHoleEffect(HoleTrigger holeTrigger)
	{
		TurnOffPowerBallEffect();
		ballShadowRenderer.enabled = false;

		Invoke ("DarkenBall", 0.12f);
		
		gameObject.SendMessage("OnBallInHoleEffect", SendMessageOptions.DontRequireReceiver);

		if(ballInHoleEffectPrefab != null)
		{
			ObjectPoolManager.InstantiatePooled(ballInHoleEffectPrefab, holeTrigger.transform.position, Quaternion.identity);
		}
	}
	
	public void DarkenBall()
	{
		ballRenderer.material.SetTexture("_SecondTex", darkenTexture);
		for(int i=0; i<darkenHideRenderers.Length; i++)
		{
			darkenHideRenderers[i].enabled = false;
		}
	}
	
	public void LightenBall()
	{
		ballRenderer.material.SetTexture("_SecondTex", normalTexture);
		for(int i=0; i<darkenHideRenderers.Length; i++)
		{
			darkenHideRenderers[i].enabled = true;
		}
	}

	public void         ResetBall()
	{
		// Activates the hierarchy so the OnResetBall message reaches its receivers, since
		// SendMessage skips inactive objects, then deactivates it; the ball stays inactive until
		// Spawn.
		gameObject.SetActiveRecursivelyNoAlloc(true);
		
		ballTrailManager.KillTrail();
		speedTrailManager.KillTrail();
		
		bonusPowerTime = 0.0f;
		inverseInitialBonusPowerTime = 1.0f;
		initialSpeed = 0.0f;
		ballSimulating = false;
		ballRigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		ballRigidbody.isKinematic = true;
		
		LightenBall();
		ballShadowRenderer.enabled = true;
		
		gameObject.SendMessage("OnResetBall", SendMessageOptions.DontRequireReceiver);

		gameObject.SetActiveRecursivelyNoAlloc(false);
		
		TurnOffPowerBallEffect();

		spawned = false;
		
		StopAllCoroutines();
	}
	
	public void ForceFastTrail()
	{
		speedTrailManager.trailPrefab = fastTrail;
		speedTrailManager.StartNewTrail();
	}
	
	/// <summary>
	/// Runs every physics step. The simulating branch counts down bonus and force-rest time and
	/// decides when the ball is at rest; otherwise it records a sunk ball's final position outside
	/// replays.
	/// </summary>
	void FixedUpdate()
	{
		if(ballSimulating)
		{
			if(bonusPowerTime > 0.0f)
			{
				bonusPowerTime -= Time.fixedDeltaTime;
			}
			else
			{
				// Once bonus time is used up the hit speed is dropped; for a hit without bonus,
				// that happens on the first simulating step.
				initialSpeed = 0.0f;
			}
			forceRestTimer -= Time.fixedDeltaTime;
			
			//try using movement instead of velocity to stick to surfaces
			Vector3 position = transform.position;
			// Distance is measured from the anchor, not from the last step, so slow creep adds up:
			// at 0.01 units a step it reaches 0.07 after 7 steps and re-anchors.
			float move = (restCheckPosition-position).magnitude;

			// Kinematic balls never count down, so a ball held by TweenPosition, or during the
			// hit's waiting step, cannot be stopped early.
			if(!ballRigidbody.isKinematic && move < 0.07f)
			{
				stopTimer -= Time.fixedDeltaTime;
				// With a 0.02-second step, Discrete detection starts after 10 still steps and the
				// stop comes after 20.
				if(stopTimer <= DISCRETE_TIMEOUT)
				{
					ballRigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
				}
				if(stopTimer <= 0.0f)
				{
					StopSimulating();
					HitSharkFinLandAchievement.CheckLandAchievement();
					
					if(ballOnHoleEnter.BallSunk && !TurnReplayer.IsAnyReplayRunning())
					{
						turnRecorder.RecordFinalBallPosition(transform);
					}
				}
			}
			else
			{
				restCheckPosition = position;
				stopTimer = STOP_TIMEOUT;
				ballRigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
				
				//hack to make ball trail pff when it gets slow
				float velocity = ballRigidbody.velocity.magnitude;
				// The prefab check keeps this from restarting the slow trail every step.
				if(velocity < trailOffThreshold &&
				   speedTrailManager.trailPrefab != slowTrail && 
				   bonusPowerTime < 3.75f)
				{
					speedTrailManager.trailPrefab = slowTrail;
					speedTrailManager.StartNewTrail();
				}
				
				// FORCE_REST_TIME ends a shot even when the ball never settles; it is checked only
				// here, while the ball is still moving.
				if(forceRestTimer <= 0.0f)
				{
					HitSharkFinLandAchievement.CheckLandAchievement();
					StopSimulating();
				}
			}
			
		}
		else
		{
			//record final position in replays after ball has been put in sinkwell
			if(ballOnHoleEnter.BallSunk && !TurnReplayer.IsAnyReplayRunning())
			{
				turnRecorder.RecordFinalBallPosition(transform);
			}
			else
			{
				// Keeps the settle window full while idle, so the next shot starts with the whole
				// 0.4 seconds.
				stopTimer = STOP_TIMEOUT;
			}
		}
		
		if(IsBallSunk())
		{
			ballSunkTime += Time.fixedDeltaTime;
		}
		else
		{
			ballSunkTime = 0.0f;
		}
	}
	
	public void ResetStopTimer()
	{
		stopTimer = STOP_TIMEOUT;
	}


	public void         Hit(Vector3 hitForce, Surface hitBySurface, float bonusPowerTime)
	{
		StartCoroutine(HitCoroutine(hitForce, hitBySurface, bonusPowerTime));
	}
	
	/// <summary>
	/// The coroutine form is needed for the one-step wait; StopSimulating's StopAllCoroutines
	/// cancels it if it runs during that wait.
	/// </summary>
	public IEnumerator  HitCoroutine(Vector3 hitForce, Surface hitBySurface, float bonusPowerTime)
	{
		//set refs to check bounce or pull to set putting off rest timer
		ballSimulating = true;
		
		forceRestTimer = FORCE_REST_TIME;
		ResetStopTimer();
		
		//wait for a fixeupdate to reset collision detection
		yield return new WaitForFixedUpdate();
		
		// A power ball is charged only on the first stroke of a hole, never during a full replay,
		// and only when the hole has a non-Normal type.
		int numShots = turnRecorder.GetTotalStrokes(true);
		if(!TurnReplayer.IsFullReplayRunning() && numShots <= 1 && GetPowerBallType(true) != PowerBallType.Normal)
		{
			//decrement powerball inventory and record type used
			if(Cymetec.PlayerBag.GetInventoryLineItemCountByKey("Balls") > 0 || GetPowerBallCounted())
			{
				PowerBallType type = GetPowerBallType(true);
				
				// Inventory is decremented only while the hole is not yet counted, so a power ball
				// is charged once per hole; the stat counters below still rise on each pass.
				if (!GetPowerBallCounted())
				{
					Cymetec.PlayerBag.AdjustInventory(1000, -1, "Used PowerBall " + type.ToString());
				}
				
				GolfFlowController.GetGameState().State.EventHoleEnd().PowerBallsUsed++;
				switch(type)
				{
				case PowerBallType.Floater:
					GolfFlowController.GetGameState().State.EventHoleEnd().FloatersUsed++;
					break;
				case PowerBallType.GemMagnet:
					GolfFlowController.GetGameState().State.EventHoleEnd().MagnetsUsed++;
					break;
				case PowerBallType.SandBall:
					GolfFlowController.GetGameState().State.EventHoleEnd().OffRoadsUsed++;
					break;
				}
				
				SetPowerBallCounted(true);
			}
		}
		
		if (GetPowerBallType() != PowerBallType.Normal) 
		{
			AchievementHelper.AwardAchievement("UsePowerBall", 1);
		}
		
		
		StartSimulating();
		
		ballRigidbody.AddForce(hitForce, ForceMode.VelocityChange);

		// A synthetic contact from the club's surface: the normal points against the hit and the
		// point sits on the ball's surface in the hit direction. For example, radius 0.1 and a hit
		// along +x put it 0.1 ahead of the centre.
		SurfaceCollisionParameters surfaceCollisionParameters = new SurfaceCollisionParameters();
		surfaceCollisionParameters.collider1 = ballCollider;
		surfaceCollisionParameters.normal1 = -hitForce.normalized;
		surfaceCollisionParameters.relativeVelocity = surfaceCollisionParameters.impactForceSum = -hitForce;
		surfaceCollisionParameters.point = transform.position + ballCollider.radius * hitForce.normalized;
			
		SurfaceCollisionManager.OnSurfaceCollision(new Surface.SurfacePair(hitBySurface, ballSurface), surfaceCollisionParameters);
		
		golfer.ShotTaken();

		OnPirateShipEnter.CheckPuttAchievement();

		this.bonusPowerTime = bonusPowerTime;
		
		bool bonusPower = false;
		// The 0.01 floor keeps the inverse finite; a 0.5-second bonus gives an inverse of 2.
		if(bonusPowerTime > 0.01f)
		{
			bonusPower = true;
			inverseInitialBonusPowerTime = 1.0f/bonusPowerTime;
		}
		else
		{
			inverseInitialBonusPowerTime = 1.0f;
		}
		
		initialSpeed = hitForce.magnitude;
		
		//make trail change with speed
		float newSpeed = initialSpeed;
		
		// Bonus takes precedence over speed; for example, with thresholds of 20 and 10, a speed of
		// 15 gets mediumTrail.
		if(bonusPower)
		{ 
			if (!TurnReplayer.IsFullReplayRunning())
			{
				AchievementHelper.AwardAchievement("PowerShotHard", 1);
			}
			
			speedTrailManager.trailPrefab = powerTrail;
			speedTrailManager.StartNewTrail();
		}
		else if(newSpeed > fastTrailThreshold)
		{ 
			if (!TurnReplayer.IsFullReplayRunning())
			{
				AchievementHelper.AwardAchievement("PowerShotHard", 1);
			}
			
			speedTrailManager.trailPrefab = fastTrail;
			speedTrailManager.StartNewTrail();
		}
		else if (newSpeed > mediumTrailThreshold)
		{
			speedTrailManager.trailPrefab = mediumTrail;
			speedTrailManager.StartNewTrail();
		}
		else
		{
			if (!TurnReplayer.IsFullReplayRunning())
			{
				AchievementHelper.AwardAchievement("PowerShotSoft", 1);
			}
			
			speedTrailManager.trailPrefab = slowTrail;
			speedTrailManager.StartNewTrail();
		}
	}
	
	public bool	IsBallSunk()
	{
		return ballOnHoleEnter.BallSunk;
	}
	
	public float GetBallSunkTime()
	{
		return ballSunkTime;
	}

	public PowerBallType GetPowerBallType()
	{
		return GetPowerBallType(false);
	}
	
	/// <summary>
	/// Without ignoreCounted, an uncounted power ball reads Normal, so effects and achievements
	/// follow only a charged ball.
	/// </summary>
	public PowerBallType GetPowerBallType(bool ignoreCounted)
	{
		if(! ignoreCounted && !GetPowerBallCounted())
		{
			return PowerBallType.Normal;
		}
		else
		{
			return GetPowerBallTypeNoCounterCheck();
		}
	}
	
	/// <summary>
	/// A replaying hole takes precedence over the recorder's current hole; with neither, the type
	/// is Normal.
	/// </summary>
	private PowerBallType GetPowerBallTypeNoCounterCheck()
	{
		if(TurnReplayer.IsFullReplayRunning() && golfer.turnReplayer.GetReplayingHole() != null)
		{
			return golfer.turnReplayer.GetReplayingHole().powerBallType;
		}
		
		if(turnRecorder.GetCurrentHole() != null)
		{
			return turnRecorder.GetCurrentHole().powerBallType;
		}
		
		return PowerBallType.Normal;
	}
	
	public void SetPowerBallType(PowerBallType newtype)
	{
		// Does nothing when there is no current hole or the type is unchanged.
		if(turnRecorder.GetCurrentHole() != null && 
		   turnRecorder.GetCurrentHole().powerBallType != newtype)
		{
			turnRecorder.GetCurrentHole().powerBallType = newtype;
			if(spawned)
			{
				SetPowerBallEffects(true);
			}
		}
	}
	
	public bool GetPowerBallCounted()
	{
		// While the platform bridge is not ready, any non-Normal type counts as counted, so it
		// takes effect without an inventory charge.
		if(!Cymetec.Bridge.PlatformIsReady() && GetPowerBallTypeNoCounterCheck() != PowerBallType.Normal)
		{
			return true;
		}

		//don't keep track of powerballs again on replays
		if(TurnReplayer.IsFullReplayRunning() && golfer.turnReplayer.GetReplayingHole() != null)
		{
			return golfer.turnReplayer.GetReplayingHole().powerBallCounted;
		}
		
		if(turnRecorder.GetCurrentHole() != null)
		{
			return turnRecorder.GetCurrentHole().powerBallCounted;
		}
		
		return false;
	}
	
	public void SetPowerBallCounted(bool counted)
	{
		if(turnRecorder.GetCurrentHole() != null)
		{
			turnRecorder.GetCurrentHole().powerBallCounted = counted;
		}
	}

}
