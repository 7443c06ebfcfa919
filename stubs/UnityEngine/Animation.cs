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

	public sealed class AnimationClip : Object
	{
		/// <summary>Settable in the stand-in, since there are no curves to measure.</summary>
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	/// <summary>No curve is built with keys here (a field's curve is created empty): it evaluates to 0, as an
	/// empty curve does in Unity.</summary>
	public sealed class AnimationCurve
	{
		public float Evaluate(float time)
		{
			return 0f;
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
