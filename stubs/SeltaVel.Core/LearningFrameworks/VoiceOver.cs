// Replacement for the framework's VoiceOver (one named part of a voice-over track, played once), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.LearningFrameworks
{
	public class VoiceOver
	{
		readonly VoiceOverTrack _track;
		bool _played;

		public VoiceOver(VoiceOverTrack track, string label = "")
		{
			_track = track;
			Label = label;
		}

		public string Label { get; }

		public bool HasPlayed()
		{
			return _played;
		}

		public void Reset()
		{
			_played = false;
		}

		public void Play(AudioSource source)
		{
			_played = true;
			if (_track != null && source != null)
			{
				_track.PlayLabel(Label, source);
			}
		}
	}
}
