/*
 * Paints the colour-coded background of one inventory tab. A faint gray fill covers columns 0 to 9
 * and rows 0 to 6, and tinted blocks are drawn over it.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class AirInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			// The gray base must be drawn first, because each later call paints over whatever is
			// already in those cells.
			this.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 3, 1, 1, Color.white, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 3, 2, 2, Color.red, 0.35f);
			this.ColorCoding(vXPos, vYPos, so, 0, 4, 4, 4, Color.cyan, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 5, 5, 4, 4, Color.white, 0.35f);
			this.ColorCoding(vXPos, vYPos, so, 0, 0, 5, 5, Color.green, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 5, 6, 6, Color.magenta, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 5, 6, 1, 1, Color.green, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 5, 6, 2, 2, Color.green, 0.25f);
			// The black blocks fill columns 8 to 9 of row 1 and column 8 of row 2.
			this.ColorCoding(vXPos, vYPos, so, 8, 9, 1, 1, Color.black, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 8, 8, 2, 2, Color.black, 0.25f);
		}
	}
}
