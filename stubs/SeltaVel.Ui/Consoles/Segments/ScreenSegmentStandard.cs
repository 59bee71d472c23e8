// Replacement for the framework's ScreenSegmentStandard, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ui.Consoles.Segments
{
	/// <summary>A segment whose interpretters stand one under another.</summary>
	public class ScreenSegmentStandard : ScreenSegmentAbstract
	{
		public ScreenSegmentStandard(ConsoleUiScreen screen) : base(screen)
		{
		}
	}
}
