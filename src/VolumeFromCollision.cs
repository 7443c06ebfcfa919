using UnityEngine;

/// <summary>
/// Sets the trigger's volume from a surface collision. The impact force magnitude is scaled by how
/// head-on the relative velocity is to normal1, then mapped from the force range to a volume
/// between 0 and 1.
/// </summary>
public class VolumeFromCollision : SoundModifier
{
	public float minVolumeImpactForce = 0;
	public float maxVolumeImpactForce = 0;
	public bool debug = false;

	public override void ModifySoundSource( SoundTrigger source, SurfaceCollisionParameters parameters )
	{
		float impactForce = parameters.impactForceSum.magnitude;
		
		// For example, a force of 10 with velocity at 60° to the normal gives 10 × 0.5 = 5; with a
		// range of 0 to 20 the volume is 0.25. InverseLerp clamps, so values outside the range
		// give 0 or 1.
		impactForce *= Mathf.Abs ( Vector3.Dot(parameters.normal1, parameters.relativeVelocity.normalized) );

		float volume = Mathf.InverseLerp( minVolumeImpactForce, maxVolumeImpactForce, impactForce );
		if ( debug )
		{
			Debug.Log( "impactForce " + impactForce);
			Debug.Log( "volume " + volume);
		}
		source.source.volume = volume;
	}
}
