// Replacement for the framework's UiMatrix, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Displayer
{
	/// <summary>Scales the GUI to the screen and back. The stand-in GUI has no matrix to change; the scale in use is kept.</summary>
	public static class UiMatrix
	{
		public static bool Scaled { get; private set; }

		public static void Scale()
		{
			Scaled = true;
		}

		public static void Unscale()
		{
			Scaled = false;
		}

		public static void RevertChange()
		{
			Scaled = false;
		}
	}
}
