// Replacement for the framework's ToolTip, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ui.Tips
{
	/// <summary>A plain text tip of a given width.</summary>
	public class ToolTip : IToolTip
	{
		public string Text;

		public float? MaxWidth;

		public ToolTip(string text = "", float? maxWidth = null)
		{
			Text = text ?? "";
			MaxWidth = maxWidth;
		}

		public static implicit operator ToolTip(string text)
		{
			return new ToolTip(text);
		}

		public ISizing TipWidth { get; set; }

		public bool InfoOnly { get; set; }

		public Vector2? FractionalPositionOverride { get; set; }

		public bool HasContent
		{
			get { return !string.IsNullOrEmpty(Text); }
		}

		public string GetText()
		{
			return Text;
		}

		/// <summary>A new tip with the text placed above this one's.</summary>
		public ToolTip AddTextAtTopToCreateNewTip(string text)
		{
			return new ToolTip(text + Text, MaxWidth) { TipWidth = TipWidth };
		}

		/// <summary>Adds text at the end of this tip.</summary>
		public void Suffix(string text)
		{
			Text += text;
		}

		/// <summary>The width and height the text needs, one line a text line.</summary>
		public Vector2 SizeNeeded()
		{
			string[] lines = Text.Split('\n');
			float width = MaxWidth ?? 200f;
			return new Vector2(width, lines.Length * 20f);
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
