// Replacement for the framework's ScreenSegmentDisplayOptions, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Segments
{
	/// <summary>What a segment is given when it is drawn.</summary>
	public class ScreenSegmentDisplayOptions
	{
		public Rect MasterRect;

		public float Width;

		public bool SqueezeSides;
	}
}
