// Replacement for the framework's UiTex, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.HudSystem
{
	/// <summary>A picture on a HUD element.</summary>
	public class UiTex<T> : IUiSingleAdditional<T>
	{
		public Texture2D Texture;

		public Positioning Positioning;

		public Color Tint = Color.white;

		public UiTex(Texture2D texture, Positioning positioning = Positioning.Left)
		{
			Texture = texture;
			Positioning = positioning;
		}

		public void Draw(T subject)
		{
		}
	}
}
