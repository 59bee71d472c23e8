/*
 * Server item calls: equipping a skill with four ints, and click held states and down events.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_cItem_sItem
	{
		void Server_EquipSkill(int i1, int i2, int i3, int i4);

		void Server_LeftClick(bool down);

		void Server_RightClick(bool down);

		void Server_LeftClickDown();

		void Server_RightClickDown();
	}
}
