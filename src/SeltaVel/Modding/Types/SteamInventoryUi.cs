/*
 * Applies sixteen fixed ColorCoding calls. The gray 0–9, 0–6 call comes first, then seven red
 * calls at 1f, two cyan calls, three yellow calls, and three green calls at 0.3f whose first pairs
 * run 1–8.
 */
using UnityEngine;

namespace SeltaVel.Modding.Types
{
	public class SteamInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			base.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			// These seven calls all use first pair 0–0 and step the second pair through 0–0 up to
			// 6–6, one call per index. Each uses red at 1f.
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 0, 0, Color.red, 1f);
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 1, 1, Color.red, 1f);
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 2, 2, Color.red, 1f);
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 3, 3, Color.red, 1f);
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 4, 4, Color.red, 1f);
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 5, 5, Color.red, 1f);
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 6, 6, Color.red, 1f);
			base.ColorCoding(vXPos, vYPos, so, 1, 4, 0, 0, Color.cyan, 0.35f);
			base.ColorCoding(vXPos, vYPos, so, 6, 6, 0, 0, Color.cyan, 0.35f);
			base.ColorCoding(vXPos, vYPos, so, 1, 2, 1, 1, Color.yellow, 0.35f);
			base.ColorCoding(vXPos, vYPos, so, 1, 2, 2, 2, Color.yellow, 0.35f);
			base.ColorCoding(vXPos, vYPos, so, 1, 3, 3, 3, Color.yellow, 0.35f);
			// The three green calls share first pair 1–8 and take second pairs 4, 5 and 6 in turn.
			base.ColorCoding(vXPos, vYPos, so, 1, 8, 4, 4, Color.green, 0.3f);
			base.ColorCoding(vXPos, vYPos, so, 1, 8, 5, 5, Color.green, 0.3f);
			base.ColorCoding(vXPos, vYPos, so, 1, 8, 6, 6, Color.green, 0.3f);
		}
	}
}
