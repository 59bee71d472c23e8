// Replacement for the framework's ScrollMessage, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.ScrollingMessages
{
	/// <summary>A message that scrolls across the screen.</summary>
	public class ScrollMessage
	{
		public readonly string Text;

		public readonly float TimeAdded;

		public ScrollMessage(string text)
		{
			Text = text ?? "";
			TimeAdded = Time.realtimeSinceStartup;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
