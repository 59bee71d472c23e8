/*
 * Colours an inventory tab grid through five fixed calls to the inherited ColorCoding. The gray
 * call spans 0–9 and 0–6, and the red and cyan calls that follow pass smaller sub-ranges inside
 * those bounds.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class APSInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			base.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 2, 2, 3, 3, Color.red, 1f);
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 4, 4, Color.cyan, 0.35f);
			base.ColorCoding(vXPos, vYPos, so, 2, 3, 4, 4, Color.cyan, 0.35f);
			base.ColorCoding(vXPos, vYPos, so, 0, 3, 6, 6, Color.red, 0.35f);
		}
	}
}
