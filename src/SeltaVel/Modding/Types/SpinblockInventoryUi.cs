using UnityEngine;

namespace SeltaVel.Modding.Types
{
	/// <summary>
	/// Applies five fixed ColorCoding calls. After the gray 0–9, 0–6 call come two white calls at
	/// 0.35f, a red call at 0.25f, and a yellow call at 0.35f on second pair 6–6.
	/// </summary>
	public class SpinblockInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
			base.ColorCoding(vXPos, vYPos, so, 0, 9, 0, 6, Color.gray, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 0, 2, 0, 0, Color.white, 0.35f);
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 1, 2, Color.white, 0.35f);
			base.ColorCoding(vXPos, vYPos, so, 0, 0, 4, 4, Color.red, 0.25f);
			base.ColorCoding(vXPos, vYPos, so, 0, 1, 6, 6, Color.yellow, 0.35f);
		}
	}
}
