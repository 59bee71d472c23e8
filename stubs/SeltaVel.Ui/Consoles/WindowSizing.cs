// Replacement for the framework's WindowSizing, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles
{
	/// <summary>The usual places and sizes of windows.</summary>
	public static class WindowSizing
	{
		public static IRectangle GetLhs(float width = -1f, float height = -1f)
		{
			return new StandardFractional(0.02f, 0.05f, width > 0f ? width : 0.4f, height > 0f ? height : 0.9f);
		}

		/// <summary>The left-hand window made wider: by the given pixels, or by the usual amount when none are given.</summary>
		public static IRectangle GetLhsPlusMore(float morePixels = -1f)
		{
			float width = morePixels > 0f ? 0.4f + morePixels / Mathf.Max(1, Screen.width) : 0.55f;
			return new StandardFractional(0.02f, 0.05f, width, 0.9f);
		}

		public static IRectangle GetRhs(float width = -1f, float height = -1f)
		{
			float w = width > 0f ? width : 0.4f;
			return new StandardFractional(0.98f - w, 0.05f, w, height > 0f ? height : 0.9f);
		}

		public static IRectangle GetSizeCentral(float width, float height)
		{
			return new CentralRectangle(width, height);
		}

		public static IRectangle GetCentralSmall()
		{
			return new CentralRectangle(0.3f, 0.3f);
		}

		public static IRectangle GetCentralLarge()
		{
			return new CentralRectangle(0.6f, 0.7f);
		}

		public static IRectangle GetCentralHuge()
		{
			return new CentralRectangle(0.9f, 0.9f);
		}

		/// <summary>A tall central window of the given width (a fraction of the screen), 0.3 when none is given.</summary>
		public static IRectangle GetCentralNarrowTall(float width = 0.3f)
		{
			return new CentralRectangle(width, 0.8f);
		}
	}
}
