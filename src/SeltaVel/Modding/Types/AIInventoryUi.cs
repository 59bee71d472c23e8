/*
 * Paints the colour-coded background of one inventory tab. It fills the whole grid of columns 0 to
 * 9 and rows 0 to 6 in faint gray, then tints smaller blocks of cells on top.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class AIInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			// IMGUI draws in call order, so the full-grid gray comes first and every later
			// rectangle is laid over it.
			this.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 3, 0, 4, Color.blue, 0.35f);
			this.ColorCoding(vXPos, vYPos, so, 0, 2, 6, 6, Color.blue, 0.35f);
			this.ColorCoding(vXPos, vYPos, so, 1, 1, 1, 1, Color.red, 1f);
			this.ColorCoding(vXPos, vYPos, so, 3, 3, 1, 1, Color.red, 1f);
			this.ColorCoding(vXPos, vYPos, so, 5, 7, 2, 2, Color.cyan, 0.45f);
			this.ColorCoding(vXPos, vYPos, so, 4, 7, 0, 0, Color.red, 0.35f);
		}
	}
}
