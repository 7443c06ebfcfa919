/*
 * Holds frame timing values shared through static fields: a real-time frame delta, a capped copy
 * of it, and the reciprocals of the scaled and fixed time steps, which Update recomputes from
 * Unity's Time values.
 */
using UnityEngine;

public class DeltaRealtime
{
	public static float deltaRealtime;
    public static float deltaRealtimeCapped;

	private float lastTime;

    public static float inverseDeltaTime = 1;
    public static float inverseFixedDeltaTime = 1;

	private void Awake()
	{
		this.lastTime = Time.realtimeSinceStartup;
		DeltaRealtime.deltaRealtime = 0;
	}

	private void Update()
	{
		DeltaRealtime.deltaRealtime = Time.realtimeSinceStartup - this.lastTime;
		this.lastTime = Time.realtimeSinceStartup;

        // A zero step, as when timeScale is 0, would divide by zero, so float.MaxValue is used
        // instead; a 0.02 s step gives 50.
        if (Mathf.Abs(Time.deltaTime) > float.Epsilon)
        {
            inverseDeltaTime = 1.0f / Time.deltaTime;
        }
        else
        {
            inverseDeltaTime = float.MaxValue;
        }

        if (Mathf.Abs(Time.fixedDeltaTime) > float.Epsilon)
        {
            inverseFixedDeltaTime = 1.0f / Time.fixedDeltaTime;
        }
        else
        {
            inverseFixedDeltaTime = float.MaxValue;
        }
	}
}
