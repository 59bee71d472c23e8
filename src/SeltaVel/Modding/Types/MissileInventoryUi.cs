/*
 * Applies four fixed ColorCoding calls: the gray base, a red call at 1f, then cyan and green calls
 * at 0.35f that share the second range's upper bound of 5.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class MissileInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			base.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 3, 3, Color.red, 1f);
			base.ColorCoding(vXPos, vYPos, so, 1, 1, 2, 5, Color.cyan, 0.35f);
			base.ColorCoding(vXPos, vYPos, so, 2, 2, 0, 5, Color.green, 0.35f);
		}
	}
}
