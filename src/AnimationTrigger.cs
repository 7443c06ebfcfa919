/*
 * Plays or cross-fades a single clip whenever one of three trigger messages arrives, depending on
 * the inspector play type. Awake resolves the Animation component and caches the name of its
 * default clip, which every later call plays.
 */
using UnityEngine;

public class AnimationTrigger : UnityEngine.MonoBehaviour
{	
	// ----------------------------------------------------------------
	public enum PlayType
	{
		Play,
		CrossFade
	}

	// ----------------------------------------------------------------
	void Awake()
	{
		if (source == null)
		{
			// With no source set in the inspector, this uses the Animation component on this
			// GameObject.
			source = animation;
		}

		// Caching the default clip's name means source must have a clip assigned by the time Awake
		// runs.
		animationName = source.clip.name;
	}

	// ----------------------------------------------------------------
	public void OnTrigger()
	{
		if (playType == PlayType.Play)
		{
			// Stop rewinds the clip, so Play starts it again from its first frame instead of
			// letting it continue. CrossFade blends toward the clip and does not rewind it.
			source.Stop(animationName);
			source.Play(animationName);
		}
		else
		{
			source.CrossFade(animationName);
		}
	}

	// ----------------------------------------------------------------
	public void OnTriggerCollision(Collision collision)
	{
		if (playType == PlayType.Play)
		{
			source.Stop(animationName);
			source.Play(animationName);
		}
		else
		{
			source.CrossFade(animationName);
		}

	}

	// ----------------------------------------------------------------
	public void OnTriggerSurfaceCollision( SurfaceCollisionParameters parameters )
	{
		if (playType == PlayType.Play)
		{
			source.Stop(animationName);
			source.Play(animationName);
		}
		else
		{
			source.CrossFade(animationName);
		}
	}

	// ----------------------------------------------------------------
	// Inspector variables
	public PlayType playType;
	public UnityEngine.Animation source;		// falls back to this object's animation on awake
	
	// ----------------------------------------------------------------
	// Non-inspector variables
	string animationName; 
	
	// ----------------------------------------------------------------
	public void Play()
	{
		// Plays the source's default clip directly, ignoring playType and the cached name.
		source.Play();
	}

	// ----------------------------------------------------------------
	public void CrossFade()
	{
		source.CrossFade(animationName);
	}
}
