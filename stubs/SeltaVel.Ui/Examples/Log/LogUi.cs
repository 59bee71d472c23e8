// Replacement for the framework's LogUi, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;

namespace SeltaVel.Ui.Examples.Log
{
	/// <summary>A console GUI that shows log files, one line a line of text.</summary>
	public class LogUi : ConsoleUi<LogFinderList>
	{
		public LogUi(LogFinderList focus) : base(focus)
		{
		}

		protected override ConsoleWindow BuildInterface(string suggestedName = "")
		{
			ConsoleWindow window = NewWindow(0, "Log", WindowSizing.GetCentralHuge());
			foreach (System.IO.FileInfo file in _focus.Files)
			{
				window.Screen.CreateHeader(file.Name);
				ScreenSegmentStandard segment = window.Screen.CreateStandardSegment();
				foreach (string line in _focus.Read(file).Split('\n'))
				{
					segment.AddInterpretter(StringDisplay.Quick(line));
				}
			}
			return window;
		}
	}
}
