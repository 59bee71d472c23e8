/*
 * Paints the colour-coded background of one inventory tab: a gray base plus one solid red cell at
 * column 0, row 2.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class FuelEngineInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			this.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			this.ColorCoding(vXPos, vYPos, so, 0, 0, 2, 2, Color.red, 1f);
		}
	}
}
