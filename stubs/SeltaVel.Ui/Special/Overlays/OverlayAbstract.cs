// Replacement for the framework's OverlayAbstract, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.Overlays
{
	/// <summary>A window of text drawn over the game, e.g. debugging figures; those that derive fill it in DisplayContent.</summary>
	public abstract class OverlayAbstract : MonoBehaviour
	{
		protected OverlayStyles _s = new OverlayStyles();

		public bool Showing;

		/// <summary>Draws the overlay's content when it is showing.</summary>
		public void OnGUI()
		{
			if (Showing)
			{
				DisplayContent();
			}
		}

		protected abstract void DisplayContent();

		/// <summary>The styles of an overlay.</summary>
		public class OverlayStyles
		{
			public GUIStyle STYLE_Header = new GUIStyle();

			public GUIStyle STYLE_Standard = new GUIStyle();
		}
	}
}
