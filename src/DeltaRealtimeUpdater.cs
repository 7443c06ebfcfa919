/*
 * Measures wall-clock time between frames with realtimeSinceStartup, so the delta keeps counting
 * when timeScale is 0, and writes it into DeltaRealtime's static fields.
 */
using UnityEngine;

public class DeltaRealtimeUpdater : MonoBehaviour {

	private float lastTime;
	private bool wasLongFrame;
	private const float cappedRealtDeltaMax = 0.0333f;
	
	void Start () {
		this.wasLongFrame = false;
		this.lastTime = Time.realtimeSinceStartup;
		DeltaRealtime.deltaRealtime = 0;
	}
	
	void OnLevelWasLoaded (int levelIndex)
	{
		// After a level load or enable, the first Update reports 0 instead of the gap spent
		// loading or disabled.
		this.wasLongFrame = true;
		DeltaRealtime.deltaRealtime = 0;
	}
	
	void OnEnable()
	{
		this.wasLongFrame = true;
		DeltaRealtime.deltaRealtime = 0;
	}
		                
	void OnDisable()
	{
		DeltaRealtime.deltaRealtime = 0;
	}

	void Update ()
	{
		if (Time.realtimeSinceStartup < this.lastTime) { return; }
		
		if (this.wasLongFrame == true) {
			this.wasLongFrame = false;
			DeltaRealtime.deltaRealtime = 0;
		} else {

			DeltaRealtime.deltaRealtime = Time.realtimeSinceStartup - this.lastTime;
            // Example: a 0.1 s frame is capped to 0.0333.
            DeltaRealtime.deltaRealtimeCapped = Mathf.Min(DeltaRealtime.deltaRealtime, cappedRealtDeltaMax);
		}
		
		this.lastTime = Time.realtimeSinceStartup;
	}
}
