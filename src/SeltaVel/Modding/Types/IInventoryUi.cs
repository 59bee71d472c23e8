/*
 * Draws inventory UI from x and y position arrays and an inventory object.
 */
using SeltaVel.ScriptableObjects;

namespace SeltaVel.Modding.Types
{
	public interface IInventoryUi
	{
		void OnGui(float[] vXPos, float[] vYPos, SO_Inventory so);
	}
}
