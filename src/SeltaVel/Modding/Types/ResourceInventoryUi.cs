/*
 * Paints the colour-coded background of one inventory tab: a gray base, bands on the left starting
 * at column 0, and blocks on the right in columns 5 to 8.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class ResourceInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			// Drawn first so the coloured blocks sit on top of it.
			this.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 1, 0, 0, Color.white, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 3, 2, 2, Color.red, 0.35f);
			this.ColorCoding(vXPos, vYPos, so, 0, 3, 4, 4, Color.yellow, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 0, 5, 5, Color.yellow, 0.25f);
			// This cyan block spans two rows, 0 and 1, across columns 5 to 8.
			this.ColorCoding(vXPos, vYPos, so, 5, 8, 0, 1, Color.cyan, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 5, 8, 3, 3, Color.green, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 5, 6, 4, 4, Color.green, 0.25f);
		}
	}
}
