// Replacement for the framework's ScrollingMessage, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.ScrollingMessages
{
	/// <summary>The messages scrolling across the screen, oldest first.</summary>
	public class ScrollingMessage : IScrollingMessageDisplay
	{
		public static ScrollingMessage Instance { get; } = new ScrollingMessage();

		public readonly List<ScrollMessage> Messages = new List<ScrollMessage>();

		public void AddMessage(ScrollMessage message)
		{
			Messages.Add(message);
		}

		public void ClearAll()
		{
			Messages.Clear();
		}
	}
}
