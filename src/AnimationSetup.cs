/*
 * Keeps per-clip playback settings for a legacy Animation component and applies them to its
 * animation states at start. UpdateAttributes rebuilds the serialized list from the component's
 * current states: it keeps settings already stored for a clip, adds defaults for new clips and
 * sorts the result by clip name. Awake fills each entry's cached clip name so later lookups by
 * name use that string. Start applies every entry in turn, and OnEnable applies them again when
 * resetOnEnable is set. Disabling this behaviour also disables the Animation component, and
 * enabling it turns the component back on.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationSetup : MonoBehaviour
{
	/// <summary>
	/// Each value before Count names a slot in inspectorSettings; Count is 12, matching that
	/// array's length.
	/// </summary>
	public enum InspectorSetting
	{
		OptionsShow,
		LayerShow,
		TimeShow,
		NormalizedTimeShow,
		RandomStartTimeShow,
		SpeedShow,
		WeightShow,
		BlendeModeShow,
		MixingTransformShow,
		WrapModeShow,
		PlayShow,
		ShowAll,
		Count,
	}
	
	[System.Serializable]
	public class AnimationAttributes
	{
		/// <summary>
		/// Stored raw; the layer property clamps values before they reach this field.
		/// </summary>
		[SerializeField]
		int layerValue;
		public bool enabled;
		public float weight = 1.0f;
		public float speed = 1.0f;
		[SerializeField]
		float time;
		[SerializeField]
		float normalizedTime;
		public bool randomStartTime;
		public AnimationBlendMode blendMode;
		public Transform mixingTransform;
		public bool mixingTransformRecursive = true;
		public WrapMode wrapMode;
		[SerializeField]
		AnimationState state;
		[SerializeField]
		AnimationClip clip;
		
		/// <summary>
		/// These fields have no SerializeField, so they start empty after every load until
		/// SetCachedName runs.
		/// </summary>
		bool cacheSet = false;
		string cachedName = string.Empty;
		
		/// <summary>
		/// Copies the state's layer, weight, blend mode, wrap mode and clip; playback starts off,
		/// at speed 1 and time 0, with no mixing transform.
		/// </summary>
		public AnimationAttributes(AnimationState state)
		{
			this.layer = state.layer;
			this.enabled = false;
			this.weight = state.weight;
			this.speed = 1.0f;
			this.time = 0.0f;
			this.normalizedTime = 0.0f;
			this.randomStartTime = false;
			this.blendMode = state.blendMode;
			this.mixingTransform = null;
			this.mixingTransformRecursive = true;
			this.state = state;
			this.clip = state.clip;
			this.wrapMode = state.wrapMode;
		}
		
		public int layer
		{
			get
			{
				return layerValue;
			}
			set
			{
				// Clamped to the range 0 to 31, so 40 becomes 31 and -1 becomes 0.
				layerValue = Mathf.Clamp(value, 0, 31);
			}
		}
		
		public float Time
		{
			get { return time; }
			set 
			{
				time = value;
				// Reset first so a missing state or a zero-length clip leaves 0 and avoids a
				// division by zero. For example, time 1 on a 2-second state gives 0.5; the result
				// is not clamped, so time 3 gives 1.5.
				normalizedTime = 0.0f;
				if (state != null && state.length > 0.0f) normalizedTime = time / state.length;
			}
		}
		
		public float NormalizedTime
		{
			get { return normalizedTime; }
			set 
			{
				// Clamped to the range 0 to 1 before time is derived, so 0.25 on a 4-second state
				// gives time 1. With no state, time keeps its old value.
				normalizedTime = Mathf.Clamp(value, 0.0f, 1.0f);
				if (state != null) time = state.length * normalizedTime;
			}
		}
		
		public AnimationState State
		{
			set
			{
				state = value;
				// Recomputes normalizedTime from the stored time for the new state's length; a
				// null or zero-length state leaves it unchanged.
				if (state != null && state.length > 0.0f) normalizedTime = time / state.length;
			}
		}
		
		public AnimationClip Clip
		{
			get
			{
				return clip;
			}
		}
		
		public string CachedName
		{
			get
			{
				// Fills the cache on first read if Awake has not already done so.
				if (!cacheSet && clip != null) SetCachedName();
				return cachedName;
			}
		}
		
		public void SetCachedName()
		{
			// Runs at most once per instance; after that the stored string is returned, even if
			// the clip's name changes.
			if (!cacheSet && clip != null) 
			{
				cacheSet = true;
				cachedName = clip.name;
			}
		}
		
		public void SetOnAnimationComponent(Animation animationComponent, bool debug)
		{
			// Without a clip there is no name to look up, so nothing is applied.
			if (clip == null)
			{
				if (debug) Debug.LogWarning("AnimationSetup: An AnimationClip no longer exists. The animation will not be played on GameObject " + animationComponent.gameObject.name + ".");
				return;
			}
			
			string animationName = CachedName;
			
			// The component may no longer hold a state under this clip name.
			if (animationComponent[animationName] == null)
			{
				if (debug) Debug.LogWarning (animationComponent.name + " does not contain animation state " + animationName + ".");
				return;
			}

			animationComponent[animationName].layer = layerValue;
			animationComponent[animationName].blendMode = blendMode;
			animationComponent[animationName].weight = weight;
			animationComponent[animationName].speed = speed;
			animationComponent[animationName].wrapMode = wrapMode;
			
			// Applied only when a transform is set; mixingTransformRecursive decides whether that
			// transform's children are included.
			if (mixingTransform != null) animationComponent[animationName].AddMixingTransform(mixingTransform, mixingTransformRecursive);

			if (enabled) animationComponent.Play(animationName);

			// Time is written after Play, so the state begins from the stored start time, or from
			// a random normalized time between 0 and 1.
			if (randomStartTime) animationComponent[animationName].normalizedTime = Random.value;
			else animationComponent[animationName].time = time;
		}
	}

	public bool[] InspectorSettings
	{
		get { return inspectorSettings; }
		set { inspectorSettings = value; }
	}
	/// <summary>
	/// One flag per InspectorSetting value before Count; LayerShow, WrapModeShow and PlayShow start
	/// as true.
	/// </summary>
	bool[] inspectorSettings = new bool[]
	{
		false, true, false, false, false, false, false, false, false, true, true, false
	};
	
	public Animation animationComponent;

	/// <summary>
	/// Hidden from the default inspector but still serialized; UpdateAttributes rebuilds it and
	/// Reset clears it.
	/// </summary>
	[HideInInspector][SerializeField]
	AnimationAttributes[] animationAttributes = new AnimationAttributes[0];

	public bool resetOnEnable;

	// for debugging
	public bool debugAnimationSetup;
	
	void Awake()
	{
		// Falls back to the Animation component on this GameObject.
		if (animationComponent == null) animationComponent = animation;

		// Caches clip names up front so Start looks states up by string.
		for (int i = 0; i < animationAttributes.Length; ++i)
		{
			animationAttributes[i].SetCachedName();
		}
	}
	
	void Reset()
	{
		animationComponent = null;
		if (animation != null)
		{
			animationComponent = animation;
		}
		animationAttributes = new AnimationAttributes[0];
	}
	
	/// <summary>
	/// Reads Clip without a null check; UpdateAttributes only puts entries with a non-null clip
	/// into the list it sorts.
	/// </summary>
	static System.Comparison<AnimationAttributes> compareByClipName = delegate(AnimationAttributes attributes1, AnimationAttributes attributes2)
	{
		return attributes1.Clip.name.CompareTo(attributes2.Clip.name);
	};

	public void UpdateAttributes()
	{
		if (animationComponent == null) animationComponent = animation;

		if (animationComponent == null)
		{
			if (debugAnimationSetup) Debug.LogWarning(GetType().Name + ": You need an Animation Component assigned. GameObject " + gameObject.name);
			return;
		}
		
		List<AnimationClip> clips = new List<AnimationClip>();
		List<AnimationAttributes> attributes = new List<AnimationAttributes>();
		
		// clips[i] lines up with animationAttributes[i], so an index found in clips points to the
		// matching stored entry.
		for (int i = 0; i < animationAttributes.Length; ++i)
		{
			AnimationAttributes attrib = animationAttributes[i];
			clips.Add(attrib.Clip);
			
		}
		
		// Clips no longer on the component drop out and states without a clip are skipped. A clip
		// that appears twice in the stored list resolves to its first entry.
		foreach(AnimationState state in animationComponent)
		{
			if (state.clip == null) continue;
			
			if (!clips.Contains(state.clip)) attributes.Add(new AnimationAttributes(state));
			else
			{
				int index = clips.IndexOf(state.clip);
				// Setting the new state recomputes normalizedTime for that state's length.
				animationAttributes[index].State = state;
				attributes.Add(animationAttributes[index]);
			}
		}
		
		attributes.Sort(compareByClipName);
		animationAttributes = attributes.ToArray();
	}

	/// <summary>
	/// Returns the live array, not a copy.
	/// </summary>
	public AnimationAttributes[] GetAnimationStates()
	{
		return animationAttributes;
	}
	
	public void Start()
	{
		// Unlike Awake, this does not fall back to the GameObject's own Animation component.
		if (animationComponent == null)
		{
			if (debugAnimationSetup) Debug.LogWarning(GetType().Name + ": You need an Animation Component assigned. GameObject " + gameObject.name);
			return;
		}
		
		for (int i = 0; i < animationAttributes.Length; ++i)
		{
			AnimationAttributes values = animationAttributes[i];
			values.SetOnAnimationComponent(animationComponent, debugAnimationSetup);
		}
	}
	
	void OnEnable()
	{
		if (animationComponent != null) animationComponent.enabled = true;
		// OnEnable also runs before the first Start, so with this flag set the settings are
		// applied twice at startup.
		if (resetOnEnable) Start();
	}
	void OnDisable()
	{
		if (animationComponent != null) animationComponent.enabled = false;
	}
}
