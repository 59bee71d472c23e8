// Replacement for the framework's ScreenSegmentStandardHorizontal, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ui.Consoles.Segments
{
	/// <summary>A segment whose interpretters stand side by side.</summary>
	public class ScreenSegmentStandardHorizontal : ScreenSegmentStandard
	{
		public ScreenSegmentStandardHorizontal(ConsoleUiScreen screen) : base(screen)
		{
		}
	}
}
