// Replacement for the framework's UiElementDefinition, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Elements
{
	/// <summary>A look for a HUD element: layers drawn on its button.</summary>
	public class UiElementDefinition : ITexSource
	{
		public Guid Id;

		public Texture2D Texture { get; set; }

		public Color Tint = Color.white;
	}
}
