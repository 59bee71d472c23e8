// Stand-in for the engine's VideoPlayer, written from its callers: holds what it is given and plays nothing, so it is never prepared or playing.
using System;
using UnityEngine;

namespace UnityEngine.Video
{
	public class VideoPlayer : Behaviour
	{
		private readonly System.Collections.Generic.Dictionary<ushort, AudioSource> m_AudioTargets = new System.Collections.Generic.Dictionary<ushort, AudioSource>();
		public string url { get; set; } = "";
		public VideoClip clip { get; set; }
		public VideoSource source { get; set; }
		public RenderTexture targetTexture { get; set; }
		public bool isLooping { get; set; }
		public bool playOnAwake { get; set; } = true;
		public long frame { get; set; } = -1;
		public float playbackSpeed { get; set; } = 1f;
		public double time { get; set; }

		/// <summary>
		/// Always false here; in Unity it is true after Play starts playback.
		/// </summary>
		public bool isPlaying
		{
			get
			{
				return false;
			}
		}

		public bool isPrepared
		{
			get
			{
				return false;
			}
		}

		public bool isPaused { get; private set; }

		public ulong frameCount
		{
			get
			{
				return 0;
			}
		}

		public float frameRate
		{
			get
			{
				return 0f;
			}
		}

		public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
		{
			m_AudioTargets[trackIndex] = source;
		}

		public AudioSource GetTargetAudioSource(ushort trackIndex)
		{
			AudioSource s;
			return m_AudioTargets.TryGetValue(trackIndex, out s) ? s : null;
		}

		/// <summary>
		/// Empty here, so isPrepared stays false; Unity prepares the source.
		/// </summary>
		public void Prepare()
		{
		}

		public void Play()
		{
			isPaused = false;
		}

		public void Pause()
		{
			isPaused = true;
		}

		public void Stop()
		{
			isPaused = false;
			frame = -1;
		}
	}
}
