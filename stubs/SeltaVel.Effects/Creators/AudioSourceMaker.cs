// Replacement for the framework's AudioSourceMaker, written from its callers.
using UnityEngine;

namespace SeltaVel.Effects.Creators
{
	/// <summary>
	/// Makes a positional audio source under a transform, with the distances given.
	/// </summary>
	public class AudioSourceMaker
	{
		private readonly Transform _parent;

		public AudioSourceMaker(Transform parent)
		{
			_parent = parent;
		}

		public float MinDistance { get; set; } = 1f;

		public float MaxDistance { get; set; } = 500f;

		public AudioSource MakeAudioSource()
		{
			GameObject gameObject = new GameObject("Audio source");
			if (_parent != null)
			{
				gameObject.transform.SetParent(_parent, false);
			}
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.minDistance = MinDistance;
			source.maxDistance = MaxDistance;
			return source;
		}
	}
}
