// Replacement for the framework's VoiceOverTrack (one recorded voice-over clip and its label track of named parts), written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SeltaVel.Core.LearningFrameworks
{
	public class VoiceOverTrack
	{
		struct Label
		{
			public float Start;
			public float End;
			public string Name;
		}

		readonly string _clipPath;
		readonly string _labelTrackPath;
		List<Label> _labels;
		AudioClip _clip;

		public VoiceOverTrack(string clipPath, string labelTrackPath)
		{
			_clipPath = clipPath;
			_labelTrackPath = labelTrackPath;
		}

		/// <summary>The label track is text with one label a line: start seconds, end seconds and name, separated by tabs.</summary>
		List<Label> Labels
		{
			get
			{
				if (_labels == null)
				{
					_labels = new List<Label>();
					TextAsset text = Resources.Load<TextAsset>(_labelTrackPath);
					string all = text != null ? text.text : null;
					if (!string.IsNullOrEmpty(all))
					{
						foreach (string line in all.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
						{
							string[] parts = line.Split('\t');
							if (parts.Length >= 3 && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float start) && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float end))
							{
								_labels.Add(new Label { Start = start, End = end, Name = parts[2].Trim() });
							}
						}
					}
				}
				return _labels;
			}
		}

		/// <summary>The name of the label at the given place in the track, if there is one.</summary>
		public bool GetLabelName(int index, out string name)
		{
			if (index >= 0 && index < Labels.Count)
			{
				name = Labels[index].Name;
				return true;
			}
			name = null;
			return false;
		}

		/// <summary>Plays the part of the clip under the named label on the given source. False when there is no such label.</summary>
		public bool PlayLabel(string name, AudioSource source)
		{
			foreach (Label label in Labels)
			{
				if (label.Name == name)
				{
					if (_clip == null)
					{
						_clip = Resources.Load<AudioClip>(_clipPath);
					}
					source.clip = _clip;
					source.time = label.Start;
					source.Play();
					return true;
				}
			}
			return false;
		}
	}
}
