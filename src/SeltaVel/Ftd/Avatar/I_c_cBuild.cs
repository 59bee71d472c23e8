/*
 * Internal wiring for cBuild: setters hand it the interfaces it uses, and its owner drives it
 * through separate Update, FixedUpdate and LateUpdate runs and a team setter.
 */
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Avatar.Movement;

namespace SeltaVel.Ftd.Avatar
{
	internal interface I_c_cBuild
	{
		/// <summary>
		/// This is the one setter here with the unnetworked_ prefix.
		/// </summary>
		void unnetworked_Set_I_cBuild_sBuild(I_cBuild_sBuild i_cBuild_sBuild);

		void Set_I_cBuild_HUD(I_cBuild_HUD i_cBuild_HUD);

		void Set_I_All_Movement(I_All_Movement i_All_Movement);

		void Set_I_All_ConstructableSelector(I_All_ConstructableSelector i_All_ConstructableSelector);

		void Set_I_cBuild_cMovement(I_cBuild_cMovement i_cBuild_cMovement);

		void Set_I_cBuild_cControl(I_cBuild_cControl instance);

		void Set_I_cBuild_cCameraControl(I_cBuild_cCameraControl instance);

		void RunUpdate();

		void RunFixedUpdate();

		void SetTeam(ObjectId i);

		void RunLateUpdate();
	}
}
