/*
 * Paints the colour-coded background of one inventory tab: a gray base, one solid red cell at
 * column 1, row 0, and faint bands in rows 1 to 5.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class WaterInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			// Drawn first so the coloured cells are laid over it.
			this.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			// Alpha multiplier 1 draws this cell at full opacity.
			this.ColorCoding(vXPos, vYPos, so, 1, 1, 0, 0, Color.red, 1f);
			this.ColorCoding(vXPos, vYPos, so, 0, 6, 1, 1, Color.white, 0.35f);
			this.ColorCoding(vXPos, vYPos, so, 0, 1, 2, 2, Color.red, 0.35f);
			this.ColorCoding(vXPos, vYPos, so, 0, 3, 3, 3, Color.yellow, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 1, 4, 4, Color.cyan, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 0, 5, 5, Color.cyan, 0.25f);
		}
	}
}
