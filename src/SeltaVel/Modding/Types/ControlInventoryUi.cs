/*
 * Paints the colour-coded background of one inventory tab. The grid gets a gray base, then mostly
 * one-row bands that start at column 0.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class ControlInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			// Drawn first so the rest of the colour bands are laid over it.
			this.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 1, 0, 0, Color.white, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 2, 1, 1, Color.red, 0.35f);
			this.ColorCoding(vXPos, vYPos, so, 0, 1, 2, 2, Color.yellow, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 2, 3, 3, Color.cyan, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 3, 4, 4, Color.green, 0.35f);
			this.ColorCoding(vXPos, vYPos, so, 0, 0, 5, 5, Color.green, 0.35f);
			this.ColorCoding(vXPos, vYPos, so, 0, 2, 6, 6, Color.magenta, 0.45f);
		}
	}
}
