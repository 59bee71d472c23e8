// Replacement for the framework's UiKeyPress, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.HudSystem
{
	/// <summary>A key that acts on a HUD element, shown beside it.</summary>
	public class UiKeyPress<T> : IUiSingleAdditional<T>
	{
		public object Key;

		public UiKeyPress()
		{
		}

		public UiKeyPress(object key)
		{
			Key = key;
		}

		public void Draw(T subject)
		{
		}
	}
}
