using UnityEngine;

/// <summary>
/// Plays an ON animation clip, then an OFF clip, either automatically or on request, with optional
/// sounds and invokers. It can also deactivate or return the object to the pool once OFF has
/// finished.
/// </summary>
public class SlideOnOff : MonoBehaviour
{
	public AnimationClip slideOn = null;
	public bool automaticSlideOff	= true;							
	public AnimationClip slideOff = null;
	public bool crossfadeOff = true;
	public AudioClip slideOnSound;
	public AudioClip slideOffSound;
	public float additionalOnTime;
	public bool forceSampleOnSlideOn = false;
	public bool resetOnEnable = false;
	public InvokerComponent slideOnInvoke;
	public InvokerComponent slideOffInvoke;
	public bool alwaysImmediateSlideOff = false;
	public bool disableAfterSlideOff = false;
	public bool objectPooled = false;
	
	public bool realTime = false;		// If in a paused game use real seconds
	/// <summary>
	/// Used instead of Invoke when realTime is set, so the slide off still happens while timeScale
	/// is 0. A value of 0 means nothing is pending.
	/// </summary>
	float realTimeSlideOffTimer = 0.0f;	// used to keep track of the timer - InvokeRealtime crashes in Unity 3.5.4f so thats why its done manually
	
	public bool ignoreDoubleSlides = false;
	
	bool disabling = false;
	
	// private
	string slideOnName = string.Empty; //private
	string slideOffName = string.Empty;	//private

	AudioSource audioComponent;
	
	void Awake()
	{
		if( slideOn != null ) {
			slideOnName = slideOn.name;
		}
		if( slideOff != null ) {
			slideOffName = slideOff.name;
		}
		
		if( audioComponent == null ) {
			audioComponent = audio;
		}
	}

	void Update()
	{	
		// check for invokes that aren't run by the system clock
		if( realTime && realTimeSlideOffTimer > 0.0f ) {
			realTimeSlideOffTimer -= DeltaRealtime.deltaRealtimeCapped;
			// countdown timer
			if( realTimeSlideOffTimer <= 0.0f ) {
				realTimeSlideOffTimer = 0.0f;
				SlideOff();
			}
		}
		
		// check if animation got to end and disable the gameobject if it does
		if( disabling == true ) {
			// A null slideOff disables the object immediately in the next Update. Otherwise it
			// waits until the OFF clip reaches its end.
			if( slideOff == null || animation[slideOffName].normalizedTime >= 1.0f ) {
				// Cleared here, so an object re-enabled or taken from the pool again is not turned off
				// again on its next Update.
				disabling = false;
				if( objectPooled == false ) {
					// turn off
					gameObject.transform.parent = null; // don't reset the parent unless not poooled
					gameObject.SetActiveRecursivelyNoAlloc(false);
				}else {
					ObjectPoolManager.DestroyPooled( gameObject );
				}
			}
		}
	}

	public float GetSlideOnLength()
	{
		if( slideOn == null || animation[slideOnName] == null ) {
			return 0.0f;
		}
		
		return animation[slideOnName].length;
	}
	
	public float GetSlideOnTimeLeft()
	{
		if( slideOn == null || animation[slideOnName] == null ) {
			return 0.0f;
		}
		
		if( animation[slideOnName].enabled == true ) {
			return animation[slideOnName].length - animation[slideOnName].time;
		}
		
		return 0.0f;
	}
	
	public float GetSlideOffLength()
	{
		if( slideOff == null || animation[slideOffName] == null ) {
			return 0.0f;
		}
		
		return animation[slideOffName].length;
	}
	
	public float GetSlideOffTimeLeft()
	{
		if( slideOff == null || animation[slideOffName] == null ) {
			return 0.0f;
		}
		
		if( animation[slideOffName].enabled == true ) {
			return animation[slideOffName].length - animation[slideOffName].time;
		}
		
		return 0.0f;
	}
	
	// indicates if the slide on/off is currently on screen
	public bool OnScreen()
	{
		// Throws if either clip was not found in the Animation component, because the indexer
		// returns null for an unknown name.
		if( animation[slideOnName].enabled == true || ( animation[slideOffName].enabled == true && animation[slideOffName].normalizedTime < 1.0f ) ) {
			return true;
		}
		return false;
	}
			
	public float SlideOn()
	{
		// kill any other automatic slide offs that are pending, and the disable of an earlier slide off
		CancelInvoke();
		realTimeSlideOffTimer = 0.0f;
		disabling = false;
		
		// check an animation is there
		if( animation[slideOnName] == null ) {
			Debug.LogWarning( GetType().Name + ".SlideOn(): There is no animation called " + slideOnName + "." );
			return 0.0f;
		}
		
		// early out if it is already on and set to not flick twice
		if( ignoreDoubleSlides == true && animation[slideOnName].enabled == true ) {
			// Returns the remaining ON time so callers can chain without restarting the clip.
			float onTimeLeft = Mathf.Max( 0.0f, animation[slideOnName].length - animation[slideOnName].time );
			// The automatic slide off cancelled above is set again for the rest of the ON.
			ScheduleAutomaticSlideOff( onTimeLeft );
			return onTimeLeft;
		}
		
		// play on animation - in case the animation is midway through it sets it to begin first
		animation.Stop( slideOnName );
		animation.Play( slideOnName );
		if( forceSampleOnSlideOn == true ) {
			animation.Sample();
		}
		
		if( audioComponent != null && slideOnSound != null ) {
			audioComponent.PlayOneShot( slideOnSound, AudioListener.volume );
		}
		
		ScheduleAutomaticSlideOff( animation[slideOnName].length );
		
		if( slideOnInvoke != null ) {
			slideOnInvoke.Fire();
		}
		
		// return length of ON animation, caller can expect a slide off after this
		return animation[slideOnName].length;
	}
	
	// Sets the automatic slide off, if there is one, for after the given ON time.
	void ScheduleAutomaticSlideOff( float onTime )
	{
		if( automaticSlideOff == true ) {
			// slide off after the ON is completed
			float slideOffTime = additionalOnTime + onTime;
			if( realTime == false ) {
				Invoke( "SlideOff", slideOffTime );
			}else {
				realTimeSlideOffTimer = slideOffTime;
			}
		}
	}
	
	
	// Call from an Invoke to automatically slide off after on or by some other method
	// This version calls the standarm SlideOff() with false meaning the ON animation will complete before firing
	public float SlideOff()
	{
		return SlideOff( false );
	}
	
	
	// slide off animation. Return the length of the animation
	// also used by AnnouncementControl to chain these together
	public float SlideOff( bool force )
	{
		CancelInvoke( "SlideOff" );
		realTimeSlideOffTimer = 0.0f;
		
		// alwaysImmediateSlideOff makes every call behave as forced, including the automatic one.
		force = force || alwaysImmediateSlideOff;
		
		// early out while still on - return while it finishes off, usually there is enough time afterwards to
		// return to a proper neutral state and so

		// force = true means ignore ON state and immediately move into the OFF
		if( force == false && animation[slideOnName].enabled == true && animation[slideOnName].normalizedTime < 1.0f ) {
			float slideOffTime = animation[slideOnName].length - animation[slideOnName].time;
			
			// make sure the slide off still happens after the ON has completed
			if( realTime == false ) {
				Invoke( "SlideOff", slideOffTime );
			}else {
				realTimeSlideOffTimer = slideOffTime;
			}
			
			// return expected length of animation
			if( slideOff != null ) {
				slideOffTime += animation[slideOffName].length;
			}

			return slideOffTime;
		}
		
		// play sounds
		if( audioComponent != null && slideOffSound != null ) {
			audioComponent.PlayOneShot( slideOffSound, AudioListener.volume );
		}

		// invoke an OFF so an animation will be performed else simply return to the start position of the ON
		if( slideOff == null ) {
			// make sure things are setup at start for the ON animation
			ResetAtStartOfOn();
			
			if( disableAfterSlideOff == true ) {
				disabling = true;
			}
			
			return 0.0f;
		}

		// run off animation is specified		
		// stop any currently running animations
		if( crossfadeOff == true ) {
			// A crossfade blends away from ON instead of restarting. With Stop and Play, the OFF
			// clip restarts from its first frame.
			animation.CrossFade( slideOffName );
		}else {
			animation.Stop( slideOffName );
			animation.Play( slideOffName );
		}
		
		if( slideOffInvoke != null ) {
			slideOffInvoke.Fire();
		}
		
		if( disableAfterSlideOff == true ) {
			// flag the object to be disabled once the off animation has finished
			disabling = true;
		}
		
		return animation[slideOffName].length;
	}
		
	void OnEnable()
	{
		// The Animation component is toggled along with this script, so clips do not advance while
		// the script is disabled.
		animation.enabled = true;
		
		if( resetOnEnable == true ) {
			ResetAtEndOfOff();
		}
	}
	
	void OnDisable()
	{
		animation.enabled = false;
	}
		

	
	
	// Reset position 
	// Sets to normalised time of 0 - start
	public void ResetAtStartOfOff()
	{
		// its the ON animation that is on screen
		animation.Stop( slideOnName );
		
		ResetAt( slideOffName, 0.0f );
	}
	
	// Reset position 
	// Sets to normalised time of 1 - end
	public void ResetAtEndOfOff()
	{
		// its the ON animation that is on screen
		animation.Stop( slideOnName );
		
		ResetAt( slideOffName, 1.0f );
	}
	
	// Only for ON positions
	// Set to position at start and stop all animations
	public void ResetAtStartOfOn()
	{
		// its the ON animation that is on screen
		animation.Stop( slideOffName );
		
		ResetAt( slideOnName, 0.0f );
	}
	
	// Only for ON positions
	// Set to position at end and stop all animations
	public void ResetAtEndOfOn()
	{
		// its the ON animation that is on screen
		animation.Stop( slideOffName );
		
		ResetAt( slideOnName, 1.0f );
	}
	
	// Resets to either END of ON or START of OFF
	// normalizedTime == 1.0f END of ON
	// normalizedTime == 0.0f START of OFF
	// this ensures objects are not visible even when using preprepared lightmaps that are baked in the scene
	void ResetAt( string animationName, float normalizedTime )
	{
		if( audioComponent != null ) {
			audioComponent.Stop();
		}
		
		// make sure nothing else is performed on this
		CancelInvoke();
		realTimeSlideOffTimer = 0.0f;
		
		if( animation[animationName] == null ) {
			return;
		}
		
		// playing the animation to sample it ensures that lightmaping is also enabled correctly
		if( animation[animationName].enabled == false ) {
			// A clip has to be enabled for Sample to apply it. It is played briefly, given the
			// requested time, sampled, and then stopped, which leaves the pose in place.
			animation.Play( animationName );
		}
		
		animation[animationName].normalizedTime = normalizedTime;
		animation.Sample();
		
		animation.Stop( animationName );
	}
}
