// Replacement for the framework's SoundRequest, written from its callers.
using UnityEngine;

namespace SeltaVel.Effects.SoundSystem
{
	/// <summary>
	/// A sound to play at a place, with its volume, pitch, priority and the other settings a caller
	/// may give.
	/// </summary>
	public class SoundRequest
	{
		public SoundRequest(IAudioClip clip, Vector3 position)
		{
			Clip = clip;
			Position = position;
		}

		public IAudioClip Clip { get; set; }

		public Vector3 Position { get; set; }

		public float Volume { get; set; } = 1f;

		public float Pitch { get; set; } = 1f;

		public float MinDistance { get; set; } = 1f;

		public SoundPriority Priority { get; set; } = SoundPriority.Normal;

		public SoundEventRegulator Regulator { get; set; }

		public float TimeBeforeRestartCanBePerformed { get; set; }

		public float DelayInRequest { get; set; }
	}
}
