/*
 * Makes only two ColorCoding calls: the gray 0–9, 0–6 call and a red call at 2–2, 3–3 with a float
 * of 1f.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class LaserInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			base.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 2, 2, 3, 3, Color.red, 1f);
		}
	}
}
