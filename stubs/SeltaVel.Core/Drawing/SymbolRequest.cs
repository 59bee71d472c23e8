// Replacement for the framework's SymbolRequest (one symbol drawn on the map, and what it does under the mouse), written from its callers.
using System;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
	public class SymbolRequest
	{
		public string Kind { get; set; }

		/// <summary>Where the symbol is, in map coordinates.</summary>
		public Vector3 Position { get; set; }

		public Color Color { get; set; }

		/// <summary>Called while the mouse is over the symbol, in the GUI pass.</summary>
		public Action OnGUICallback { get; set; }

		/// <summary>Called when the symbol is clicked.</summary>
		public Action ButtonPressedCallback { get; set; }

		/// <summary>Names the symbol's tool tip.</summary>
		public string ToolTipStringToUse { get; set; } = "";
	}
}
