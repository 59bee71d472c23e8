/*
 * Contract with one method that changes the item slot by integer.
 */
namespace SeltaVel.Ftd.Avatar.Items
{
	public interface I_world_cItem
	{
		void ChangeItemSlot(int i);
	}
}
