/*
 * Makes only the gray 0–9, 0–6 ColorCoding call, with no further calls.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class PACInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			base.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
		}
	}
}
