// Replacement for the framework's StylePlus, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.Consoles.Getters;

namespace SeltaVel.Ui.Consoles.Styles
{
	/// <summary>A GUIStyle with once-off changes (tint, alignment, wrapping) that apply to the next thing laid out with it.
	/// A style also serves as the constant getter of itself, so it can be given where a style getter is asked for.</summary>
	public class StylePlus : IV<StylePlus>, IVS<StylePlus, object>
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

		public StylePlus Get()
		{
			return this;
		}

		public StylePlus GetFromSubject(object subject)
		{
			return this;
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
		public void Layout(string text, string toolTip = null, params GUILayoutOption[] options)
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
