/*
 * Sets the trigger's pitch to a random value between minPitch and maxPitch on surface-collision
 * triggers only; the equal defaults of 1 leave the pitch at 1.
 */
using UnityEngine;

public class RandomPitch : SoundModifier {

	public float minPitch = 1;
	public float maxPitch = 1;
	
	public override void ModifySoundSource( SoundTrigger source, SurfaceCollisionParameters parameters )
	{
		source.source.pitch = Random.Range( minPitch, maxPitch );
	}
}
