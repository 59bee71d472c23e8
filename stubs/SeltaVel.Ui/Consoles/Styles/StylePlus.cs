// Replacement for the framework's StylePlus, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Elements;

namespace SeltaVel.Ui.Consoles.Styles
{
	/// <summary>A GUIStyle with once-off changes (tint, alignment, wrapping) that apply to the next thing laid out with it.</summary>
	public class StylePlus
	{
		public GUIStyle Style;

		public Color? TextTintOnceOff;

		public Color? BackgroundTintOnceOff;

		public TextAnchor? JustifyOnceOff;

		public bool? WrapOnceOff;

		public StylePlus()
		{
			Style = new GUIStyle();
		}

		public StylePlus(GUIStyle style)
		{
			Style = style ?? new GUIStyle();
		}

		public StylePlus(StylePlus other) : this(other == null ? null : new GUIStyle(other.Style))
		{
		}

		/// <summary>A copy with its own GUIStyle, so changes to it leave this one alone.</summary>
		public StylePlus HardCopy()
		{
			return new StylePlus(new GUIStyle(Style));
		}

		private void ClearOnceOffs()
		{
			TextTintOnceOff = null;
			BackgroundTintOnceOff = null;
			JustifyOnceOff = null;
			WrapOnceOff = null;
		}

		/// <summary>Lays out a label; the stand-in GUI draws nothing.</summary>
		public void Layout(string text, string toolTip, params GUILayoutOption[] options)
		{
			ClearOnceOffs();
		}

		/// <summary>Draws a label in a rectangle; the stand-in GUI draws nothing.</summary>
		public void Rect(Rect rect, string text, string toolTip = null)
		{
			ClearOnceOffs();
		}

		/// <summary>Lays out a button and says how it was used; on the stand-in GUI no button is pressed.</summary>
		public InputType LayoutButton(string text, string toolTip, params GUILayoutOption[] options)
		{
			ClearOnceOffs();
			return InputType.None;
		}
	}
}
