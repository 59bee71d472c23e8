// Replacement for the framework's ProTipSegment_TextAdjustable, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Tips
{
	/// <summary>Text in a tip whose width follows its content.</summary>
	public class ProTipSegment_TextAdjustable : ProTipSegment_Text
	{
		public ProTipSegment_TextAdjustable(int width, string text, bool richText = true) : base(width, text)
		{
			RichText = richText;
		}

		public bool RichText;
	}
}
