/*
 * Paints the colour-coded background of one inventory tab. A gray base is drawn first, then bands
 * starting at column 0 on the left, then blocks in columns 5 to 8 on the right.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class DecorationInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			// The base fill spans the full 10 by 7 grid that the later calls subdivide.
			this.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 1, 0, 0, Color.white, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 3, 1, 1, Color.white, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 1, 2, 2, Color.red, 0.35f);
			this.ColorCoding(vXPos, vYPos, so, 0, 1, 3, 3, Color.red, 0.35f);
			this.ColorCoding(vXPos, vYPos, so, 0, 2, 4, 4, Color.red, 0.35f);
			this.ColorCoding(vXPos, vYPos, so, 0, 1, 5, 5, Color.red, 0.35f);
			this.ColorCoding(vXPos, vYPos, so, 0, 0, 6, 6, Color.green, 0.25f);
			// Alpha multiplier 1 keeps this red at full opacity, so it stands out from the faint
			// tints around it.
			this.ColorCoding(vXPos, vYPos, so, 5, 8, 0, 0, Color.red, 1f);
			this.ColorCoding(vXPos, vYPos, so, 1, 1, 6, 6, Color.cyan, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 5, 8, 1, 1, Color.black, 0.45f);
			this.ColorCoding(vXPos, vYPos, so, 5, 5, 2, 2, Color.magenta, 0.45f);
			this.ColorCoding(vXPos, vYPos, so, 5, 5, 3, 3, Color.magenta, 0.45f);
			this.ColorCoding(vXPos, vYPos, so, 5, 6, 4, 4, Color.white, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 5, 6, 5, 5, Color.cyan, 0.25f);
		}
	}
}
