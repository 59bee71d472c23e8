// Replacement for the framework's Console, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Special.Overlays
{
	/// <summary>The lines written to the in-game console overlay.</summary>
	public static class Console
	{
		public static readonly List<string> Lines = new List<string>();

		public static void WriteToConsole(string line)
		{
			Lines.Add(line ?? "");
		}
	}
}
