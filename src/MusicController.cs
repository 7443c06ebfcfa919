/*
 * Plays music through one AudioSource and one-shots through a second. The first instance registers
 * as the static instance and later ones destroy themselves. Track changes are cuts (stop, then
 * play at full volume), fades driven by fadeState in Update that scale the volume by fadeScale, or
 * changes delayed through Invoke or a coroutine until the current loop or one-shot ends. nextTrack
 * and loopNext hold the pending change, and most entry points call CancelInvoke, which drops any
 * earlier scheduled change. When the source is idle, Update fades the default track back in unless
 * auto start is off or leaderboards are active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

	
public class MusicController : MonoBehaviour {
	
	public AudioClip defaultTrack;
	public AudioSource musicSource;
	public AudioSource oneShotSoundSource;
	
	public float fadeOutLength = 5f;
	public float startLevelFadeOutDelay = 10f;
	public float fadeInLength;
	
	/// <summary>
	/// FadeOutIn fades the current clip out, cuts to nextTrack, then fades that in.
	/// </summary>
	private enum FadeState
	{
		None, FadeOut, FadeIn, FadeOutIn,
	}
	
	private bool musicMuted=false;
	public AudioClip[] ignoreActivatedClips;
	
	/// <summary>
	/// The lengths used by the fade in progress; they are copied from the public settings when a
	/// fade starts.
	/// </summary>
	private float internalFadeInLength;
	private float internalFadeOutLength;
	
	private List<AudioClip> ignoreActivatedList = new List<AudioClip>(5);
	
	private AudioClip nextTrack;
	
	/// <summary>
	/// Fade-in length for the next fade only; after use it is reset to fadeInLength, so a custom
	/// length from StopAndPlayOneShot or FadeInDefaultTrackEndOfLoop applies once.
	/// </summary>
	private float nextInternalFadeInLength;
	
	private bool activated = true;
	private bool loopNext = true;
	
	private FadeState fadeState;
	
	private float musicVolume = 1;
	/// <summary>
	/// Fade multiplier in the range 0 to 1; the source volume is fadeScale times musicVolume.
	/// </summary>
	private float fadeScale = 1;
	private bool autoStartDefaultTrack = true;
	private bool leaderboardsActivated = false;
	
	#region Public properties
	
	/// <summary>
	/// If there is no global controller, this instance becomes the global controller.
	/// 
	/// If there is a global controller object, this object will be destroyed.
	/// </summary>
	private static MusicController musicControllerInstance=null;
	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="MusicController"/> is activated.
	/// </summary>
	public bool Activated
	{
		get { return activated; }
		set 
		{ 
			activated = value;
			
			// Any change to Activated also clears the leaderboard flag.
			leaderboardsActivated = false;
			
			if ( !activated )
			{
				// Deactivating stops the music; Update also returns early while inactive, so fades
				// and auto start pause with it.
				musicSource.Stop();
			}
		}
	}
	#endregion
	
	private void OnEnable()
	{
	}
	
	void Awake()
	{
		if (musicControllerInstance == null)
		{
			// Clips in this list pass CanPlayMusic even while the controller is deactivated.
			if ( ignoreActivatedClips != null && ignoreActivatedClips.Length > 0 )
			{
				ignoreActivatedList.AddRange( ignoreActivatedClips );
			}
			
			//Set the first channel as the music source
			if( musicSource ==  null ) musicSource = audio;
			
			if( defaultTrack != null)
			{
				musicSource.clip = defaultTrack;
				PlayMusic();
			}
				
			internalFadeInLength = fadeInLength;
			nextInternalFadeInLength = fadeInLength;
			internalFadeOutLength = fadeOutLength;
			
			musicControllerInstance = this;
			
			// Called directly so that the level-load flags are set for the first scene as well.
			OnLevelWasLoaded(Application.loadedLevel);
		}
		else
		{
			// A later duplicate is removed at once, leaving the registered instance in charge.
			DestroyImmediate(gameObject);
		}
	}
	
	bool CanPlayMusic()
	{
		return activated || ignoreActivatedList.Contains( musicSource.clip);
	}
	
	void PlayMusic()
	{
		if ( CanPlayMusic() )
		{
			musicSource.Play();
		}
	}
	
	void OnLevelWasLoaded(int index)
	{
		if (musicControllerInstance == this)
		{
			autoStartDefaultTrack = true;
			leaderboardsActivated = false;
		}
	}
	
	public void PlayDefaultTrack()
	{
		CutToNewTrack( defaultTrack, true );
	}
	
	public void FadeInDefaultTrackImediate()
	{
		// Clearing the clip forces FadeInNextTrack into its start branch, so the default track
		// restarts from silence even if it is already playing.
		fadeScale = 0f;
		musicSource.Stop();
		musicSource.clip = null;
		FadeInNewTrack( defaultTrack, true );
	}
	
	public void SetDefaultTrack( AudioClip newTrack )
	{
		defaultTrack = newTrack;
	}
	
	public void FadeInDefaultTrack()
	{
		FadeInNewTrack( defaultTrack, true );
	}
	
	/// <summary>
	/// Mutes all music then starts the oneshot sound playing.
	/// Starts fading music back in after newTrack ends.
	/// </summary>
	public void StopAndPlayOneShot( AudioClip newTrack, float resumeFadeLength )
	{
		MuteMusic();
		
		// Drops any pending delayed change before scheduling ResumeTrack for when the one-shot
		// clip ends.
		CancelInvoke();
		
		oneShotSoundSource.clip = newTrack;
		oneShotSoundSource.Play();
		
		nextInternalFadeInLength = resumeFadeLength;
		
		Invoke( "ResumeTrack", newTrack.length );
	}
	
	void MuteMusic()
	{
		musicMuted = true;
		musicSource.mute = true;
	}
	
	void UnMuteMusic()
	{
		musicMuted = false;
		musicSource.mute = musicMuted;
	}
	
	public void ResumeTrack()
	{
		// The music source was only muted, so it keeps its play position; it resumes from there
		// and fades up from zero.
		fadeState = FadeState.FadeIn;
		fadeScale = 0;
		SetMusicVolume();
		
		UnMuteMusic();
		
		internalFadeInLength = nextInternalFadeInLength;
		nextInternalFadeInLength = fadeInLength;
	}
	
	/// <summary> 
	/// Fades music out and starts new track when faded out.
	/// </summary>
	public void FadeInNewTrackDelayed( AudioClip newTrack, float delay, bool loop )
	{
		CancelInvoke();
		
		nextTrack = newTrack;
		loopNext = loop;
		
		Invoke( "FadeInNextTrack", delay );
	}
	
	/// <summary> 
	/// Fades music out and starts new track when faded out.
	/// </summary>
	public void FadeInNewTrack( AudioClip newTrack, bool loop )
	{
		CancelInvoke();
		
		nextTrack = newTrack;
		loopNext = loop;
		
		FadeInNextTrack();
	}
	
	void FadeInNextTrack()
	{
		CancelInvoke();
		
		// There are three cases. If nothing is playing, the next track starts at zero volume and
		// fades in. If a different clip is playing, Update fades it out first (FadeOutIn). If it
		// is the same clip, only its loop flag is updated.
		if ( musicSource.clip == null || !musicSource.isPlaying )
		{
			musicSource.clip = nextTrack;
			musicSource.loop = loopNext;
			
			PlayMusic();
			
			fadeState = FadeState.FadeIn;
			fadeScale = 0f;
			
			nextTrack = null;
		} 
		else if ( musicSource.clip != nextTrack )
		{
			fadeState = FadeState.FadeOutIn;
		}
		else if ( musicSource.loop != loopNext )
		{
			musicSource.loop = loopNext;
		}
		
		// Uses up the one-time fade-in length and restores the default for later fades.
		internalFadeInLength = nextInternalFadeInLength;
		nextInternalFadeInLength = fadeInLength;
		
		internalFadeOutLength = fadeOutLength;
	}
	
	public void CutToNewTrack( AudioClip newTrack, bool loop )
	{
		CutToNewTrack(newTrack, loop, false );
	}
	
	public void CutToNewTrack( AudioClip newTrack, bool loop, bool ignoreIfTrackIsAlreadyPlaying )
	{
		// Don't ignore if it is muted
		if( newTrack == musicSource.clip && !musicMuted && ignoreIfTrackIsAlreadyPlaying)
			return;
		
		CancelInvoke();
		
		nextTrack = newTrack;
		loopNext = loop;

		CutToNextTrack();
	}
	
	void CutToNextTrack()
	{
		musicSource.Stop();
		
		// With a null nextTrack this only stops the music.
		if ( nextTrack != null )
		{
			UnMuteMusic();
			
			musicSource.clip = nextTrack;
			musicSource.loop = loopNext;
			PlayMusic();
			
			// A cut plays at full volume and cancels any fade in progress.
			fadeScale = 1;
			fadeState = FadeState.None;
			SetMusicVolume();
			
			nextTrack = null;
		}
	}
	
	public void FadeIn( AudioClip newTrack )
	{
		fadeState = FadeState.FadeIn;
		
		// With a null track the source stays stopped and only the fade state changes; otherwise
		// the new clip uses loopNext from an earlier call.
		musicSource.Stop();
		
		internalFadeInLength = nextInternalFadeInLength;
		nextInternalFadeInLength = fadeInLength;
		
		if ( newTrack != null )
		{
			musicSource.clip = newTrack;
			musicSource.loop = loopNext;
			PlayMusic();
			fadeScale = 0;
		}
	}
	
	public void LeaderboardsActivated( bool leaderboardsActive )
	{
		leaderboardsActivated = leaderboardsActive;
	}
	
	public void AutoStartDefaultTrack(bool autoStart)
	{
		autoStartDefaultTrack = autoStart;
	}
	
	public void FadeOut()
	{
		fadeState = FadeState.FadeOut;
		// Clears the pending track, so once the fade-out ends Update can only fall back to the
		// default track.
		nextTrack = null;
		internalFadeOutLength = fadeOutLength;
	}
	
	public void FadeInDefaultTrackEndOfLoop(float fadeLegnth)
	{
		nextTrack = defaultTrack;
		loopNext = true;
		
		nextInternalFadeInLength = fadeLegnth;
		
		float remainingTime = 0;
		
		if ( musicSource.clip != null && musicSource.isPlaying )
		{
			// Time left in the clip, e.g. a 120 s clip at 90 s waits 30 s; a stopped or missing
			// clip gives 0. Unlike the other delayed changes, this one does not call CancelInvoke
			// first.
			remainingTime = musicSource.clip.length - musicSource.time;
		}
		
		Invoke( "FadeInDefaultTrackImediate", remainingTime );
	}
	
	public void CutToDefaultTrackEndOfLoop()
	{
		nextTrack = defaultTrack;
		loopNext = true;
		
		float remainingTime = 0;
		
		if ( musicSource.clip != null && musicSource.isPlaying )
		{
			remainingTime = musicSource.clip.length - musicSource.time;
		}
		
		// Stops earlier countdown coroutines, then counts the delay down with
		// DeltaRealtime.deltaRealtime each frame instead of using Invoke.
		StopAllCoroutines();
		StartCoroutine( InvokeRealtime( "PlayDefaultTrack", remainingTime ) );
	}
	
	IEnumerator InvokeRealtime( string function, float delay )
	{
		while (delay > 0)
		{
			delay -= DeltaRealtime.deltaRealtime;
			yield return null;
		}
		
		SendMessage( "PlayDefaultTrack");
	}
	
	/// <summary>
	/// Immediately cuts if there is no music or oneshot playing,
	/// otherwise waits until end of current track or oneshot to cut to new track.
	/// </summary>
	public void CutToNewTrackEndOfLoop( AudioClip newTrack, bool loop )
	{
		CancelInvoke();
		
		nextTrack = newTrack;
		loopNext = loop;
		
		float remainingTime = 0;
		
		// Muted music is ignored here, so a playing one-shot decides the wait instead.
		if ( musicSource.clip != null && musicSource.isPlaying && !musicMuted )
		{
			remainingTime = musicSource.clip.length - musicSource.time;
		}
		else if ( oneShotSoundSource.clip != null && oneShotSoundSource.isPlaying )
		{
			remainingTime = oneShotSoundSource.clip.length - oneShotSoundSource.time;
		}

		Invoke( "CutToNextTrack", remainingTime );
	}
	
	void Update ()
	{
		// While paused or deactivated, no fade step, volume update or auto start happens.
		if ( PauseGameControl.Paused || !activated )
		{
			return;
		}
	
		// The three fade checks run in order in the same frame, so a finished FadeOutIn switches
		// to FadeIn and takes its first fade-in step straight away.
		if ( fadeState == FadeState.FadeOutIn )
		{
			if ( InternalFadeOut() )
			{
				CutToNextTrack();
				fadeState = FadeState.FadeIn;
				fadeScale = 0;
			}
			
			SetMusicVolume();
		}
		
		if ( fadeState == FadeState.FadeOut )
		{
			if ( InternalFadeOut() )
			{
				fadeState = FadeState.None;
				
				// After a plain fade-out, the default track fades in unless auto start is off or
				// leaderboards are showing.
				if ( autoStartDefaultTrack && !leaderboardsActivated )
				{
					FadeInDefaultTrack();
				}
				
			}
			
			SetMusicVolume();
		}
		
		if ( fadeState == FadeState.FadeIn )
		{
			if ( InternalFadeIn () )
			{
				fadeState = FadeState.None;
			}
			
			SetMusicVolume();
		}
		
		// Restarts the default track whenever the source has gone idle, but not while a
		// CutToNextTrack with a pending track is scheduled.
		if ( !musicSource.isPlaying 
		    && defaultTrack != null 
				&& autoStartDefaultTrack
				&& !leaderboardsActivated )
		{
			// DON'T FADE IN when there is a oneshot sound
			if ( !( nextTrack != null && IsInvoking( "CutToNextTrack" ) ) )
			{
		    	FadeInDefaultTrack();
			}
		}
	}
	
	void SetMusicVolume()
	{
		musicSource.volume = ( fadeScale * musicVolume );
	}
	
	bool InternalFadeIn ()
	{
		if ( internalFadeInLength > 0f )
		{
			// Each frame adds deltaTime / length. For example, a 2 s fade at 0.02 s per frame adds
			// 0.01, reaching 1 after 100 frames; a zero length jumps straight to full.
			fadeScale += Time.deltaTime / internalFadeInLength;
		}
		else
		{
			fadeScale = 1f;
		}
		
		if (fadeScale >= 1.0f)
		{
			fadeScale = 1.0f;
			return true;
		}
		return false;
	}
	
	bool InternalFadeOut ()
	{
		if ( internalFadeOutLength > 0f )
		{
			fadeScale -= Time.deltaTime / internalFadeOutLength;
		}
		else
		{
			fadeScale = 0f;
		}
		
		if (fadeScale <= 0.0f)
		{
			fadeScale = 0.0f;
			
			// A finished fade-out stops the source and clears the clip, which is what
			// FadeInNextTrack and the idle check in Update look for.
			musicSource.Stop();
			musicSource.clip = null;
			
			return true;
		}
		return false;
	}
}
