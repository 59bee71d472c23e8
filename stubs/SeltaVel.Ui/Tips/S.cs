// Replacement for the framework's S (turning rectangles laid out in the scaled GUI into screen rectangles), written from its callers.
using UnityEngine;

namespace SeltaVel.Ui.Tips
{
	/// <summary>
	/// Rectangles laid out in the scaled GUI, turned into unscaled screen rectangles. The stand-in GUI draws at a
	/// scale of one (UiMatrix sets no matrix), so a rectangle keeps its position and size.
	/// </summary>
	public static class S
	{
		public static Rect Unscale(this Rect rect)
		{
			return new Rect(rect.x, rect.y, rect.width, rect.height);
		}
	}
}
