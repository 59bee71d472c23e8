// Replacement for the framework's IScrollingMessageDisplay, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.ScrollingMessages
{
	/// <summary>Something that shows scrolling messages.</summary>
	public interface IScrollingMessageDisplay
	{
		void AddMessage(ScrollMessage message);

		void ClearAll();
	}
}
