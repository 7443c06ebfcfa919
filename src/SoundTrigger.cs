/*
 * Plays an AudioSource in response to plain, collision or surface-collision triggers, first
 * letting each SoundModifier in array order adjust the source. Every trigger runs the no-argument
 * modifier pass first, and collision triggers then run the matching overload. If both passes set
 * the same property, the later pass wins. playType decides between restarting the source and
 * layering a one-shot.
 */
using UnityEngine;

public class SoundTrigger : MonoBehaviour
{
	
	public AudioSource source;
	public PlayType playType;
	public SoundModifier[] soundModifiers;

	void Awake()
	{
		if ( source == null )
		{
			// Falls back to the AudioSource on the same GameObject.
			source = audio;
		}
		
		// Modifiers are initialised once here, before any trigger can run them.
		InitialiseModifiers();
	}
	
	void InitialiseModifiers()
	{
		for ( int i = 0; i < soundModifiers.Length; i++ )
		{
			soundModifiers[i].Initialise( this );
		} 
	}
	
	void ModifySoundSource()
	{
		for ( int i = 0; i < soundModifiers.Length; i++ )
		{
			soundModifiers[i].ModifySoundSource( this );
		}
	}
	
	void ModifySoundSource( Collision collision )
	{
		for ( int i = 0; i < soundModifiers.Length; i++ )
		{
			soundModifiers[i].ModifySoundSource( this, collision );
		}
	}
	
	void ModifySoundSource( SurfaceCollisionParameters parameters )
	{
		for ( int i = 0; i < soundModifiers.Length; i++ )
		{
			soundModifiers[i].ModifySoundSource( this, parameters );
		}
	}

	public void OnTrigger()
	{
		ModifySoundSource();
		
		if ( playType == PlayType.Play )
		{
			source.Play();
		}
		else
		{
			// PlayOneShot layers the clip over any sound already playing and scales it by the
			// global listener volume, whereas Play restarts the source.
			source.PlayOneShot( source.clip, AudioListener.volume );
		}
	}
	
	public void OnTriggerCollision( Collision collision )
	{
		ModifySoundSource();
		
		ModifySoundSource( collision );
		
		if ( playType == PlayType.Play )
		{
			source.Play();
		}
		else
		{
			source.PlayOneShot( source.clip, AudioListener.volume );
		}
	}
	
	public void OnTriggerSurfaceCollision( SurfaceCollisionParameters parameters )
	{
		ModifySoundSource();
		
		ModifySoundSource( parameters );
		
		if ( playType == PlayType.Play )
		{
			source.Play();
		}
		else
		{
			source.PlayOneShot( source.clip, AudioListener.volume );
		}
	}
	
	/// <summary>
	/// Play and PlayOneShot ignore playType and run only the no-argument modifier pass.
	/// </summary>
	public void Play()
	{
		ModifySoundSource();
		
		source.Play();
	}
	
	public void PlayOneShot()
	{
		ModifySoundSource();
		
		source.PlayOneShot( source.clip, AudioListener.volume );
	}
	
	public enum PlayType
	{
		Play,
		PlayOneShot,
	}
}
