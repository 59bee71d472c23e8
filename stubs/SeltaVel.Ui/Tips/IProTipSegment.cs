// Replacement for the framework's IProTipSegment, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Tips
{
	/// <summary>One piece of a ProTip.</summary>
	public interface IProTipSegment
	{
		string GetText();
	}
}
