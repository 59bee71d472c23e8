// Replacement for the framework's BoarderDrawer, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Layouts
{
	/// <summary>The screen edges that move the camera when the mouse is held against them. The stand-in has no mouse, so nothing moves.</summary>
	public class BoarderDrawer
	{
		public float XCamShift { get; private set; }

		public float YCamShift { get; private set; }

		public bool SomeChange { get; private set; }

		public void Draw()
		{
			XCamShift = 0f;
			YCamShift = 0f;
			SomeChange = false;
		}
	}
}
