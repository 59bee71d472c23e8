// Replacement for the framework's UiSingleBase, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.HudSystem
{
	/// <summary>Base of the main parts of HUD elements: the height they keep, wrapping and room for a picture.</summary>
	public abstract class UiSingleBase<T> : IUiSinglePrimary<T>
	{
		public Height? EnsureHeight;

		public bool WordWrap;

		public bool SpaceForImage = true;

		public abstract void Draw(T subject);
	}
}
