// Replacement for the framework's ScreenSegmentHeader, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Segments
{
	/// <summary>A header line with its tip.</summary>
	public class ScreenSegmentHeader : ScreenSegmentAbstract
	{
		public string Text;

		public IToolTip ToolTip;

		public ScreenSegmentHeader(ConsoleUiScreen screen, string text, IToolTip toolTip = null) : base(screen)
		{
			Text = text ?? "";
			ToolTip = toolTip;
		}
	}
}
