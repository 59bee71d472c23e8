/*
 * Paints the colour-coded background of one inventory tab: a gray base, then paired two-row blocks
 * in three column groups and one black cell at column 9, row 0.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class LandInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			// Drawn first because later rectangles are layered over it.
			this.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 1, 0, 1, Color.white, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 1, 2, 3, Color.green, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 3, 4, 0, 1, Color.cyan, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 3, 4, 2, 3, Color.blue, 0.25f);
			// Columns 6 to 7 are split like columns 0 to 1 and 3 to 4: rows 0 to 1 in one colour,
			// rows 2 to 3 in another.
			this.ColorCoding(vXPos, vYPos, so, 6, 7, 0, 1, Color.yellow, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 6, 7, 2, 3, Color.red, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 9, 9, 0, 0, Color.black, 0.25f);
		}
	}
}
