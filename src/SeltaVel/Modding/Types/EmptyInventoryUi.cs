/*
 * Inventory tab layout whose OnGui draws nothing, leaving the grid uncoloured.
 */
namespace SeltaVel.Modding.Types
{
	public class EmptyInventoryUi : AbstractInventoryUi
	{
		public override void OnGui(float[] vXPos, float[] vYPos, ScriptableObjects.SO_Inventory so)
		{
		}
	}
}
