/*
 * Item input contract: Other_EquipSkill with four ints, and left and right click calls, with or
 * without a down flag.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_sItem_oItem
	{
		void Other_EquipSkill(int i1, int i2, int i3, int i4);

		void Other_LeftClick(bool down);

		void Other_RightClick(bool down);

		void Other_LeftClickDown();

		void Other_RightClickDown();
	}
}
