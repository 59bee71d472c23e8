/*
 * Shared drawing values and small rules for showing movement order chains and patrol loops on the
 * map.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Unity;
using SeltaVel.Ui.Tips;
using UnityEngine;
using UnityEngine.UI;
namespace SeltaVel.Ftd.Maps
{
	public static class OrderDrawingHelper
	{
		/// <summary>
		/// A loopIndex of -1 means there is no loop. Otherwise an order is in the loop when its
		/// index is at or after loopIndex. Example: loopIndex 2 puts orders 2 and 3 in the loop and
		/// leaves order 1 out.
		/// </summary>
		public static bool IsInTheLoop(int loopIndex, int orderIndex)
		{
			bool result;
			if (loopIndex != -1)
			{
				bool pastOrder = loopIndex > orderIndex;
				result = !pastOrder;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Shown only while no loop exists, Shift is held, and the order is not the last one.
		/// </summary>
		public static bool ShouldShowLoopConnectionRadius(int loopIndex, bool isLast)
		{
			return loopIndex == -1 && OptionsListener.ShiftHeld && !isLast;
		}

		public static ToolTip ToolTipForMakingLoops
		{
			get
			{
				return new ToolTip("Right click to place a movement order within this circle to turn the order chain into a \"patrol loop\".", 200f);
			}
		}

		public static Color OrderColor = Color.cyan;

		public static Color SemitransparentColor = new Color(0f, 1f, 1f, 0.5f);

		public static int MarkerWidth = 2;

		public static int LineWidth = 1;

		public static int CircleSegments = 16;

		public static int MarkerSize = 30;

		public static float MakeLoopDistance = 100f;
	}
}
