/*
 * Base for components that adjust a SoundTrigger's AudioSource before it plays. Every hook is an
 * empty virtual, so a subclass overrides only the overloads for the trigger kinds it handles.
 */
using UnityEngine;

public class SoundModifier : MonoBehaviour
{
	public virtual void Initialise( SoundTrigger source ) {}
	public virtual void ModifySoundSource( SoundTrigger source ) {}
	public virtual void ModifySoundSource( SoundTrigger source, Collision collision ) {}
	public virtual void ModifySoundSource( SoundTrigger source, SurfaceCollisionParameters parameters ) {}
}
