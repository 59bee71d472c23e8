// Replacement for the framework's ProTipSegment_Text, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Tips
{
	/// <summary>A line of text in a tip.</summary>
	public class ProTipSegment_Text : ProTipSegment
	{
		public int Width;

		public string Text;

		public ProTipSegment_Text(int width, string text)
		{
			Width = width;
			Text = text ?? "";
		}

		public override string GetText()
		{
			return Text;
		}
	}
}
