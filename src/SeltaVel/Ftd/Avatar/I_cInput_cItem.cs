/*
 * Forwards clicks, as held state or as down events, and item slot changes to items.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_cInput_cItem
	{
		void LeftClick(bool b);

		void RightClick(bool b);

		void LeftClickDown();

		void RightClickDown();

		void ChangeItemSlot(int i);

		bool SecondaryFunctionAvailable();

		void SendItemMouseInfoToHud();
	}
}
