/*
 * Debug skill that places an EMP source on the block under the crosshair. Its strength is adjusted
 * with the right mouse button and drawn on screen.
 */
using SeltaVel.Localisation;
using SeltaVel.Ui.Displayer;
using UnityEngine;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Avatar.Items
{

	public class EMPDebugSkill : CharacterItem
	{
		public static ILocFile _locFile;

		static EMPDebugSkill()
		{
			_locFile = Loc.GetFile("Avatar_Items_EMPDebugSkill");
		}

		public override void LeftClick()
		{
			Block pointedBlock = GetPointedBlock();
			if (null != pointedBlock)
			{
				IAllConstructBlock abstractConstruct = pointedBlock.GetConstructableOrSubConstructable();
				// The source sits at the pointed block's local position on its own construct or
				// sub-construct, with damage credited to that construct's gunner reward.
				abstractConstruct.EmpRestricted.NewEmpSource(pointedBlock.LocalPosition, m_Damage, ((AllConstruct)abstractConstruct).GetGunnerReward());
			}
		}

		public override string PrimaryFunctionDescription
		{
			get { return _locFile.Get("String_PrimaryFunction", "Deal EMP damage", true); }
		}
		public override string SecondaryFunctionDescription
		{
			get { return _locFile.Get("String_SecondaryFunction", "Increase damage (press) Decrease damage (hold)", true); }
		}

		public override void RightClick()
		{
			m_Damage += 200f;
		}

		public override void RightClickContinuous()
		{
			// cItem calls this on each fixed step while the right button is held, right after the
			// press added 200. Starting from zero, a press lasting three steps leaves 200 minus
			// 30, which is 170.
			m_Damage -= 10f;
		}

		public override bool AreYouTwoHanded()
		{
			return true;
		}

		public void OnGUI()
		{
			if (SeltaVel.Core.Constants.Get.UserInput.AllGameControlsEnabled)
			{
				UiMatrix.Scale();
				GUI.depth = UiDepths.UiOpportunistic;

				GUI.Label(new Rect(740, 500, 150, 35), _locFile.Format("Label_EmpDamage", "EMP damage: {0}", m_Damage.ToString()));
			}
		}
		
		/// <summary>
		/// Starts at zero.
		/// </summary>
		public float m_Damage;

	}
}
