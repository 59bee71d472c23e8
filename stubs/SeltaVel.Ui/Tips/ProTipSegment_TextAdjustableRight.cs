// Replacement for the framework's ProTipSegment_TextAdjustableRight, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Tips
{
	/// <summary>Adjustable text in a tip, aligned to the right.</summary>
	public class ProTipSegment_TextAdjustableRight : ProTipSegment_TextAdjustable
	{
		public ProTipSegment_TextAdjustableRight(int width, string text) : base(width, text)
		{
		}
	}
}
