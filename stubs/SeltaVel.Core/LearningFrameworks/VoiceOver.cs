// Replacement for the framework's VoiceOver (one named part of a voice-over track, played once), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.LearningFrameworks
{
	public class VoiceOver
	{
		readonly VoiceOverTrack _track;
		readonly string _label;
		bool _played;

		public VoiceOver(VoiceOverTrack track, string label = "")
		{
			_track = track;
			_label = label;
		}

		/// <summary>The name of the part in the track's labels.</summary>
		public string Label()
		{
			return _label;
		}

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
				_track.PlayLabel(_label, source);
			}
		}
	}
}
