/*
 * Each frame, sets the AudioSource volume from the distance the object moved since the last
 * measured frame, mapped from the speed range to the volume range.
 */
using UnityEngine;

public class VolumeFromSpeed : MonoBehaviour {

	public float minVolume = 0;
	public float maxVolume = 1;
	public float minVolumeSpeed = 0;
	public float maxVolumeSpeed = 1;
	
	Vector3 oldPosition;
	
	void Start()
	{
		oldPosition = transform.position;
	}
	
	void Update()
	{
		if ( Time.deltaTime > 0 )
		{
			// The distance is not divided by deltaTime. With the defaults, moving 0.5 units in a
			// frame gives a progress of 0.5 and a volume of 0.5.
			float speed = Vector3.Distance( oldPosition, transform.position );
			
			float progress = Mathf.InverseLerp( minVolumeSpeed, maxVolumeSpeed, speed );

			audio.volume = Mathf.Lerp( minVolume, maxVolume, progress );
			
			oldPosition = transform.position;
		}
	}
}
