// Stand-in for the Unity engine's legacy Animation: clips and their states, playing, stopping and
// sampling. Nothing is animated; a playing state's time advances with the frames up to its length.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public sealed class AnimationClip : Object
	{
		/// <summary>Settable in the stand-in, since there are no curves to measure.</summary>
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public sealed class AnimationCurve
	{
		private Keyframe[] keyframes;

		public AnimationCurve(params Keyframe[] keys)
		{
			keyframes = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])keyframes.Clone(); }
			set { keyframes = (Keyframe[])value.Clone(); }
		}

		public int length
		{
			get { return keyframes.Length; }
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		/// <summary>Hermite interpolation between the keys, clamped outside them.</summary>
		public float Evaluate(float time)
		{
			if (keyframes.Length == 0)
			{
				return 0f;
			}
			if (time <= keyframes[0].time)
			{
				return keyframes[0].value;
			}
			Keyframe last = keyframes[keyframes.Length - 1];
			if (time >= last.time)
			{
				return last.value;
			}
			for (int i = 0; i < keyframes.Length - 1; i++)
			{
				Keyframe a = keyframes[i];
				Keyframe b = keyframes[i + 1];
				if (time > b.time)
				{
					continue;
				}
				float dt = b.time - a.time;
				float t = (time - a.time) / dt;
				float t2 = t * t;
				float t3 = t2 * t;
				return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
			}
			return last.value;
		}
	}

	public sealed class AnimationState : TrackedReference
	{
		internal readonly AnimationClip clipValue;
		internal bool playing;

		internal AnimationState(AnimationClip clip, string name)
		{
			clipValue = clip;
			this.name = name;
			speed = 1f;
			weight = 1f;
			wrapMode = clip.wrapMode;
		}

		public string name { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
		public float time { get; set; }
		public float speed { get; set; }
		public int layer { get; set; }
		public AnimationBlendMode blendMode { get; set; }

		public AnimationClip clip
		{
			get { return clipValue; }
		}

		public float length
		{
			get { return clipValue.length; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public void AddMixingTransform(Transform mix, bool recursive)
		{
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		private static readonly List<Animation> playing = new List<Animation>();
		private readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; }
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name]
		{
			get { return states.Find((AnimationState s) => s.name == name); }
		}

		public bool isPlaying
		{
			get { return states.Exists((AnimationState s) => s.playing); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.playing;
		}

		/// <summary>An instantiated copy has the original's clips, as in Unity.</summary>
		internal void CopyClipsFrom(Animation original)
		{
			foreach (AnimationState state in original.states)
			{
				AddClip(state.clip, state.name);
			}
			clip = original.clip;
			playAutomatically = original.playAutomatically;
			wrapMode = original.wrapMode;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll((AnimationState s) => s.name == newName);
			states.Add(new AnimationState(clip, newName));
			if (this.clip == null)
			{
				this.clip = clip;
			}
		}

		public int GetClipCount()
		{
			return states.Count;
		}

		public IEnumerator GetEnumerator()
		{
			return states.ToArray().GetEnumerator();
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in states)
			{
				if (other != state && other.layer == state.layer)
				{
					other.playing = false;
					other.enabled = false;
				}
			}
			// As in Unity, a state that is already playing is not rewound.
			if (!state.playing)
			{
				state.time = state.speed < 0f ? state.length : 0f;
			}
			state.enabled = true;
			state.playing = true;
			if (!playing.Contains(this))
			{
				playing.Add(this);
			}
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState state in states)
			{
				Stop(state);
			}
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				Stop(state);
			}
		}

		private static void Stop(AnimationState state)
		{
			state.playing = false;
			state.enabled = false;
			state.time = 0f;
		}

		public void Sample()
		{
		}

		/// <summary>
		/// Advances the playing states: a Once or Default state stops at its end, a looping one
		/// wraps, ClampForever holds at its end.
		/// </summary>
		internal static void AdvanceAll(float deltaTime)
		{
			foreach (Animation animation in playing.ToArray())
			{
				if (animation.destroyed)
				{
					playing.Remove(animation);
					continue;
				}
				if (!animation.enabledValue || !animation.owner.activeInHierarchy)
				{
					continue;
				}
				foreach (AnimationState state in animation.states)
				{
					if (!state.playing)
					{
						continue;
					}
					state.time += deltaTime * state.speed;
					WrapMode mode = state.wrapMode == WrapMode.Default ? animation.wrapMode : state.wrapMode;
					bool ended = state.speed >= 0f ? state.time >= state.length : state.time <= 0f;
					if (!ended)
					{
						continue;
					}
					if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
					{
						state.time = state.length > 0f ? Mathf.Repeat(state.time, state.length) : 0f;
					}
					else if (mode != WrapMode.ClampForever)
					{
						state.playing = false;
						state.enabled = false;
						state.time = 0f;
					}
				}
				if (!animation.isPlaying)
				{
					playing.Remove(animation);
				}
			}
		}
	}
}
