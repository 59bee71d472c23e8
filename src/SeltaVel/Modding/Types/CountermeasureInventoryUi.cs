/*
 * Runs seven ColorCoding calls in a fixed order: the gray 0–9, 0–6 call first, then white, red,
 * yellow, cyan, blue and green calls. Each of these later calls uses equal second bounds, one
 * index each from 0, 2, 3, 4 and 6.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class CountermeasureInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			base.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 0, 3, 0, 0, Color.white, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 0, 1, 2, 2, Color.red, 0.35f);
			base.ColorCoding(vXPos, vYPos, so, 0, 1, 3, 3, Color.yellow, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 4, 4, Color.cyan, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 6, 6, Color.blue, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 2, 2, 6, 6, Color.green, 0.25f);
		}
	}
}
