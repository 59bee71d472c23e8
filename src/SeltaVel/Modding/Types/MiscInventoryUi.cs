/*
 * Applies six fixed ColorCoding calls. After the gray 0–9, 0–6 call come white, red, yellow, cyan
 * and magenta calls, with floats of 0.25f or 0.35f.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class MiscInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			base.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 0, 2, 0, 0, Color.white, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 2, 2, Color.red, 0.35f);
			base.ColorCoding(vXPos, vYPos, so, 0, 3, 4, 4, Color.yellow, 0.25f);
			// This cyan call is the only one here whose first pair starts above 0 (5–7).
			base.ColorCoding(vXPos, vYPos, so, 5, 7, 0, 0, Color.cyan, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 0, 3, 6, 6, Color.magenta, 0.25f);
		}
	}
}
