/*
 * Wiring for cItem: server, movement and selector links, the gunner reward logger, whether the
 * controller is local, and search terms, plus Update and FixedUpdate runs.
 */
namespace SeltaVel.Ftd.Avatar
{
	public interface I_c_cItem
	{
		void unnetworked_Set_I_cItem_sItem(I_cItem_sItem i_cItem_sItem);

		void Set_I_All_Movement(I_All_Movement i_All_Movement);

		void Set_I_All_ConstructableSelector(I_All_ConstructableSelector i_All_ConstructableSelector);

		void RunFixedUpdate();

		void RunUpdate();

		void SetControllerIsLocal(bool b);

		void SetGunnerReward(SeltaVel.Ftd.DamageLogging.IDamageLogger instance);

		void SetSearchTerms(string name);
	}
}
