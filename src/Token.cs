/*
 * A pooled collectible token. While it is enabled, it counts toward a static total of live tokens,
 * and it spins in phase with a global clock, offset by its world position. A ball can collect it
 * at once with Collect, or pull it in first with MoveTowards, after which FixedUpdate moves it
 * onto the ball. Both paths record the collection only once. That record awards AllBonuses for the
 * last live token, notifies the object, and marks the owning spawner's persistent state as
 * Collected.
 */
using UnityEngine;

public class Token : MonoBehaviour {
	/// <summary>
	/// This is the time, in seconds, for a magnetized token to blend fully onto the ball.
	/// </summary>
	const float INITIAL_BLEND_TIME = 0.3f;
	// ----------------------------------------------------------------
	#region Inspector Variables
	public Animation animationNode;
    public AnimationClip spinAnimation;
	public GameObject collectedEffect;
	public bool pitchAudio;
	#endregion
	// ----------------------------------------------------------------
	#region Private Variables
	float tokenTimeOffset;
	string spinAnimationName = string.Empty;
	/// <summary>
	/// A negative scale makes the spin phase fall as x and z grow, so neighbouring tokens spin out
	/// of step with each other.
	/// </summary>
	float offsetScale = -0.3f;
	private TokenSpawner owningSpawner;
	private bool collectionTracked = false;
	/// <summary>
	/// Records whether this instance has added itself to totalTokens, so it is removed no more than
	/// once.
	/// </summary>
	private bool trackingToken = false;
	float blendTime = INITIAL_BLEND_TIME;
	Ball tokenMagnet = null;
	#endregion
	// ----------------------------------------------------------------
	#region Properties
	public bool CollectionTracked
	{
		get { return collectionTracked; }
	}
	#endregion
	// ----------------------------------------------------------------
	#region Unity Functions
	//---------------------------------------------------------
	public void OnEnable()
	{
		if (animationNode != null)
		{
		    animationNode.enabled = true;
		}

		tokenMagnet = null;
		// Enabling from the pool re-adds the token to the live count and clears the previous
		// collection flag.
		StartTracking();
		collectionTracked = false;
	}

	//---------------------------------------------------------
	void StartTracking()
	{
		totalTokens++;
		trackingToken = true;
	}

	//---------------------------------------------------------
	void StopTracking()
	{
		// Collection and disabling can both call this. The flag keeps the shared count from being
		// decremented twice for one token.
		if (trackingToken)
		{
			totalTokens--;
		}

		trackingToken = false;
	}

	//---------------------------------------------------------
	public void OnDisable()
	{
		tokenMagnet = null;
		StopTracking();
		if (animationNode != null)
		{
		    animationNode.enabled = false;
		}
	}

	//---------------------------------------------------------
	public void Start ()
    {
        ResetAnimationTime();
    }
	#endregion // Unity Functions
	// ----------------------------------------------------------------
	#region Public Functions
	public void ResetAnimationTime()
	{
		if (animationNode == null)
		{
			return;
		}

        spinAnimationName = spinAnimation.name;

	    // For example, a token at x 2 and z 4 gets (2 + 2) × -0.3 = -1.2 s, so its spin runs 1.2 s
	    // behind the global time.
	    tokenTimeOffset = (transform.position.x + (transform.position.z * 0.5f)) * offsetScale;
		animationNode[spinAnimationName].time = TokenManager.GlobalTokenAnimationTime + tokenTimeOffset;		
	}

	// ----------------------------------------------------------------
	public void Collect(Ball ball)
	{
		tokenMagnet = null;
		GameObject instantiatedEffect = ObjectPoolManager.InstantiatePooled(collectedEffect, transform.position, transform.rotation);
		if ( pitchAudio)
		{
			// Each token collected this shot raises the pitch by about a third, capped at double.
			// For example, 0 gives 1.0, 1 gives 1.333 and 3 or more gives 2.0.
			instantiatedEffect.audio.pitch = 1 + Mathf.Min( 1, TokenManager.collectedThisShot * 0.333f);
			instantiatedEffect.audio.Play();	
		}
		
		TrackCollection(ball);
		// The collection is recorded before the object goes back to the pool, because
		// TrackCollection still needs the GameObject and the owning spawner.
		ObjectPoolManager.DestroyPooled(gameObject);
	}

	// ----------------------------------------------------------------
	void TrackCollection(Ball ball)
	{
		// MoveTowards records the collection first, so the later Collect on the same token returns
		// here without awarding again.
		if (collectionTracked)
			return;

		collectionTracked = true;

		if (!TurnReplayer.IsFullReplayRunning())	//	Don't award collect all bonus achievement if replaying turns
		{
			// A count of 1 means this is the only tracked token still live, so collecting it
			// clears them all.
			if (totalTokens == 1)
			{
				AchievementHelper.AwardAchievement("AllBonuses", 1);
			}
		}

		// The message is sent with the default option, so a component on this object must handle
		// OnTokenCollected.
		gameObject.SendMessage("OnTokenCollected", ball);

		if (owningSpawner != null)
		{
			// Saving Collected lets the spawner's persistent state pool this token instead of
			// respawning it when the state is next applied. OnTokenPooled then drops the spawner's
			// reference.
			owningSpawner.persistentState.SaveStateChange((int)TokenSpawner.TokenState.Collected);
			owningSpawner.OnTokenPooled();
		}

		StopTracking();
	}

	// ----------------------------------------------------------------
	public void OnEndOfLevelAutoPool()
	{
		owningSpawner.OnTokenPooled();
	}

	// ----------------------------------------------------------------
	public void SetOwningTokenSpawner(TokenSpawner tokenSpawner)
	{
		this.owningSpawner = tokenSpawner;
	}

	// ----------------------------------------------------------------
	public void MoveTowards(Ball ball)
	{
		TrackCollection(ball);
		// Restarting the blend timer makes the pull always take the full 0.3 s from wherever the
		// token is now.
		blendTime = INITIAL_BLEND_TIME;
		tokenMagnet = ball;
		gameObject.SendMessage("OnMoveTowards", ball, SendMessageOptions.DontRequireReceiver);
	}

	// ----------------------------------------------------------------
	void FixedUpdate()
	{
		if (tokenMagnet != null)
		{
			blendTime -= Time.fixedDeltaTime;
			// The lerp factor rises from 0 to 1 over 0.3 s. For example, after 0.15 s it is 0.5.
			// InverseLerp clamps the factor at 1, so after that the token sits on the ball each
			// step.
			rigidbody.position = Vector3.Lerp(rigidbody.position, tokenMagnet.ballRigidbody.position, Mathf.InverseLerp(0, INITIAL_BLEND_TIME,(INITIAL_BLEND_TIME - blendTime)));
		}
	}

	#endregion // Public Functions
	// ----------------------------------------------------------------
	#region Statics
	static int totalTokens = 0;
	#endregion // Statics
	// ----------------------------------------------------------------
}
