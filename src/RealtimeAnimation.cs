/*
 * Lets legacy animation states advance on unscaled real time instead of game time. Start collects
 * either every state of animationNode or only the states for specificAnimations, then runs
 * LateUpdate once. Each LateUpdate first chooses real or game time. In real time the states' speed
 * is set to zero and their time is written by hand, either stepped by a DeltaRealtime delta or set
 * to the absolute real time when globalSync is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class RealtimeAnimation : MonoBehaviour 
{
	public bool realTimeAnimation = true;
	public bool cappedRealtimeAnimation = false;
	public bool globalSync = false;
	public bool realTimeOnlyWhenSlow = false;
	/// <summary>
	/// With realTimeOnlyWhenSlow set, real time is used while Time.timeScale is below this value.
	/// </summary>
	public float realTimeAnimationTimeScaleThreshold = 1.0f;

	public Animation animationNode;
	public AnimationClip[] specificAnimations;
	AnimationState[] animationStates; 

	bool usingRealTime;
	List<AnimationState> animationStateList = new List<AnimationState>(8);
	
	void Awake()
	{
		if (animationNode == null) animationNode = animation;
	}
	
	void Start()
	{
		animationStateList.Clear();
		
		// A missing or empty list means every state on the component.
		if (specificAnimations == null || specificAnimations.Length <= 0)
		{
			foreach(AnimationState state in animationNode)
			{
				animationStateList.Add(state);
			}
		}
		else
		{
			for (int i = 0; i < specificAnimations.Length; ++i)
			{
				AnimationState state = animationNode[specificAnimations[i].name];
				animationStateList.Add(state);
			}
		}

		animationStates = animationStateList.ToArray();
		// Applies the time mode at once instead of waiting for the first frame.
		LateUpdate();
	}

	void OnEnable()
	{
		if (animationNode != null) animationNode.enabled = true;
	}
	
	void OnDisable()
	{
		if (animationNode != null) animationNode.enabled = false;
	}
	
	void SetTimeState()
	{
		// Switches only when the threshold is crossed: with threshold 1, a timeScale of 0.5 turns
		// real time on and 1.0 turns it off again.
		if (realTimeOnlyWhenSlow)
		{
			if (usingRealTime)
			{
				if (Time.timeScale >= realTimeAnimationTimeScaleThreshold) UseGameTime();
			}
			else
			{
				if (Time.timeScale < realTimeAnimationTimeScaleThreshold) UseRealTime();
			}
		}
		else
		{
			// Without the slow-only option, real time is always used.
			if (!usingRealTime) UseRealTime();
		}
	}
	
	void UseRealTime()
	{
		if (animationStates == null)
		{
			Debug.LogError("RealtimeAnimation.UseRealTime(): animationStates == null on object " + gameObject.name);
			return;
		}
		
		// usingRealTime records the current mode, so switching to the mode already in use does
		// nothing.
		if (usingRealTime) return;
		
		usingRealTime = true;
		
		for (int i = 0; i < animationStates.Length; ++i)
		{
			AnimationState state = animationStates[i];
			// Speed 0 stops the engine's own advance, so only the manual time writes in LateUpdate
			// move the state.
			if (state != null) state.speed = 0.0f;
		}
	}
	
	void UseGameTime()
	{
		if (animationStates == null)
		{
			Debug.LogError("RealtimeAnimation.UseGameTime(): animationStates == null on object " + gameObject.name);
			return;
		}
		
		if (!usingRealTime) return;
		
		usingRealTime = false;
		
		for (int i = 0; i < animationStates.Length; ++i)
		{
			AnimationState state = animationStates[i];
			// Restores normal speed; any speed set elsewhere is overwritten with 1.
			if (state != null) state.speed = 1.0f;
		}
	}
	
	void LateUpdate () 
	{
		if (animationStates == null)
		{
			Debug.LogError("RealtimeAnimation.LateUpdate(): animationStates == null on object " + gameObject.name);
			return;
		}

		SetTimeState();
		
		// Manual writes happen only in real-time mode or when globalSync is set.
		if ((realTimeAnimation && usingRealTime) || globalSync)
		{
			for (int i = 0; i < animationStates.Length; ++i)
			{
				AnimationState state = animationStates[i];
				// Missing and disabled states are left alone.
				if (state == null || !state.enabled) continue;

				// get animation timewarp delta timestep
				float dt = (cappedRealtimeAnimation ? DeltaRealtime.deltaRealtimeCapped : DeltaRealtime.deltaRealtime);

				if (realTimeAnimation && usingRealTime)
				{
					// globalSync sets an absolute time, so every instance shows the same point.
					// Otherwise time is stepped, for example 2.0 plus a dt of 0.016 gives 2.016.
					float newTime = globalSync ? Time.realtimeSinceStartup : state.time + dt;
					state.time = newTime;
				}
				else
				{
					// In game time with globalSync set, this pins the state to Time.time, which
					// follows timeScale.
					if (globalSync) state.time = Time.time;
				}
			}
		}
	}
}
