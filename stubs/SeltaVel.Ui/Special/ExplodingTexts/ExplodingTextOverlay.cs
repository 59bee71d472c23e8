// Replacement for the framework's ExplodingTextOverlay, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.ExplodingTexts
{
	/// <summary>Big text that bursts onto the middle of the screen for a while.</summary>
	public class ExplodingTextOverlay
	{
		private static ExplodingTextOverlay _instance;

		public string Text { get; private set; }

		public float Duration { get; private set; }

		public float Delay { get; private set; }

		public float StartTime { get; private set; }

		public static ExplodingTextOverlay GetSingleton()
		{
			return _instance ?? (_instance = new ExplodingTextOverlay());
		}

		/// <summary>Shows the text for the given seconds, after a delay.</summary>
		public void DisplayText(string text, float duration, float delay = 0f)
		{
			Text = text;
			Duration = duration;
			Delay = delay;
			StartTime = Time.realtimeSinceStartup;
		}

		/// <summary>Whether the text is on the screen now.</summary>
		public bool Showing
		{
			get
			{
				float t = Time.realtimeSinceStartup - StartTime - Delay;
				return Text != null && t >= 0f && t < Duration;
			}
		}
	}
}
