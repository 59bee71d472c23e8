// Replacement for the framework's UiDepths, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer
{
	/// <summary>The GUI depths of the layers of GUI.</summary>
	public static class UiDepths
	{
		public const int UiOverlay = -10;

		public const int UiOpportunistic = 10;
	}
}
