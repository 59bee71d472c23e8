// Replacement for the framework's ScreenSegmentNewlineWhenYouWantIt, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ui.Consoles.Segments
{
	/// <summary>A segment laid out in lines, a new line starting when asked.</summary>
	public class ScreenSegmentNewlineWhenYouWantIt : ScreenSegmentAbstract
	{
		public readonly List<int> LineStarts = new List<int>();

		public ScreenSegmentNewlineWhenYouWantIt(ConsoleUiScreen screen) : base(screen)
		{
		}

		public void NewLine()
		{
			LineStarts.Add(Interpretters.Count);
		}
	}
}
