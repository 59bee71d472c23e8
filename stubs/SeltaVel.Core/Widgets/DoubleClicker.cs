// Replacement for the framework's DoubleClicker (tells a second click on the same thing soon after the first), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Widgets
{
	public static class DoubleClicker
	{
		/// <summary>Seconds within which a second click counts as a double click.</summary>
		public const float DoubleClickSeconds = 0.4f;

		static object _lastClicked;
		static float _lastClickTime = float.NegativeInfinity;

		/// <summary>Called when the thing is clicked: true when this click is the second on it within the double-click time.</summary>
		public static bool Clicked(object clicked)
		{
			float now = Time.realtimeSinceStartup;
			bool isDouble = Equals(clicked, _lastClicked) && now - _lastClickTime <= DoubleClickSeconds;
			_lastClicked = isDouble ? null : clicked;
			_lastClickTime = now;
			return isDouble;
		}
	}
}
