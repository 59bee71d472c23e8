/*
 * Colours an inventory tab by passing eight fixed bound sets to the inherited ColorCoding. It
 * starts with the same gray 0–9, 0–6 call, at 0.25f, that opens each of these tab scripts.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class CRAMInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			base.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 2, 2, 3, 3, Color.red, 1f);
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 2, 4, Color.cyan, 0.25f);
			// The blue call's second pair, 1–6, is the widest second range after the gray call.
			// The other pairs here are 2–4, 2–5, 1–5 and 1–4.
			base.ColorCoding(vXPos, vYPos, so, 1, 1, 1, 6, Color.blue, 0.35f);
			base.ColorCoding(vXPos, vYPos, so, 3, 3, 2, 5, Color.green, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 4, 4, 1, 5, Color.green, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 5, 5, 2, 4, Color.red, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 6, 6, 1, 4, Color.red, 0.25f);
		}
	}
}
