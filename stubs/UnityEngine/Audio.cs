// Stand-in for the Unity engine's audio: clips, sources and the listener hold their values; no
// sound is made. A playing source's time advances with the frames and a clip that is not looped
// stops at its end.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return clip;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public sealed class AudioSource : Behaviour
	{
		private static readonly List<AudioSource> sources = new List<AudioSource>();
		[System.NonSerialized]
		private bool playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; }
		public float pitch { get; set; }
		public float time { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		/// <summary>Not Unity API: the one-shot clips played on this source, newest last.</summary>
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		public AudioSource()
		{
			volume = 1f;
			pitch = 1f;
		}

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			time = 0f;
			playing = clip != null;
			if (playing && !sources.Contains(this))
			{
				sources.Add(this);
			}
		}

		public void Stop()
		{
			playing = false;
			time = 0f;
		}

		public void Pause()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			oneShots.Add(clip);
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		internal static void AdvanceAll(float deltaTime)
		{
			if (AudioListener.pause)
			{
				return;
			}
			foreach (AudioSource source in sources.ToArray())
			{
				if (source.destroyed || !source.playing)
				{
					sources.Remove(source);
					continue;
				}
				source.time += deltaTime * source.pitch;
				if (source.clip != null && source.time >= source.clip.length)
				{
					if (source.loop && source.clip.length > 0f)
					{
						source.time = Mathf.Repeat(source.time, source.clip.length);
					}
					else
					{
						source.Stop();
					}
				}
			}
		}
	}
}
