/*
 * Applies ten fixed ColorCoding calls in order. The gray 0–9, 0–6 call comes first, then calls in
 * white, red, yellow, cyan, green and magenta, and finally two calls at first pair 4–4 in black
 * and white.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class SimpleweaponInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			base.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 0, 0, Color.white, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 3, 4, 0, 0, Color.white, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 0, 3, 1, 1, Color.red, 0.35f);
			base.ColorCoding(vXPos, vYPos, so, 0, 1, 2, 2, Color.yellow, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 0, 2, 3, 3, Color.cyan, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 0, 2, 4, 4, Color.green, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 0, 1, 5, 6, Color.magenta, 0.25f);
			// Black appears only in this call, and its 0.45f is the highest float of the set.
			base.ColorCoding(vXPos, vYPos, so, 4, 4, 1, 1, Color.black, 0.45f);
			base.ColorCoding(vXPos, vYPos, so, 4, 4, 3, 3, Color.white, 0.25f);
		}
	}
}
