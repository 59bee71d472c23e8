// Replacement for the framework's ProTipSegment, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Tips
{
	/// <summary>Base of the pieces of a ProTip.</summary>
	public abstract class ProTipSegment : IProTipSegment
	{
		public const int SegmentTipMaxWidth = 500;

		public abstract string GetText();

		public override string ToString()
		{
			return GetText();
		}
	}
}
