/*
 * Applies kinetic damage to whatever construct block the camera points at, with right clicks
 * adjusting the damage amount and an on-screen label showing it.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.GridCasts;
using SeltaVel.Ui.Displayer;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Items
{
	public class ImpactSkill : CharacterItem
	{
		


		public override string PrimaryFunctionDescription
		{
			get
			{
				return _locFile.Get("String_PrimaryFunction", "Deal impact damage", true);
			}
		}

		public override string SecondaryFunctionDescription
		{
			get
			{
				return _locFile.Get("String_SecondaryFunction", "Increase damage (click). Decrease damage (hold).", true);
			}
		}

		public override void LeftClick()
		{
			Transform transform = CameraManager.GetSingleton().transform;
			// Casts up to 300 units along the camera's forward direction, counting light blocks
			// too.
			GridCastReturn gridCastReturn = GridCasting.GridCastAllConstructables(new GridCastReturn(transform.position, transform.forward, 300f, 1, false)
			{
				ReturnLightBlocks = true
			});
			if (gridCastReturn.HitSomething)
			{
				KineticDamageDescription newDamage = new KineticDamageDescription(this.gunner, this.damage);
				// Damage goes to the construct or sub-construct that owns the first block hit,
				// aimed at that block.
				IAllConstructBlock allConstructBlock = gridCastReturn.FirstHit.BlockHit.GetConstructableOrSubConstructable();
				allConstructBlock.CollisionsRestricted.ApplyDamageBlock(newDamage, gridCastReturn.FirstHit.BlockHit);
			}
			// Called whether or not anything was hit, so every cast is released.
			gridCastReturn.FinishedWithForNow();
		}

		public override void RightClick()
		{
			// A click adds 200, while each call of the held handler takes 10 away; nothing bounds
			// the value, so it can go below zero.
			this.damage += 200f;
		}

		public override void RightClickContinuous()
		{
			this.damage -= 10f;
		}

		public override bool AreYouTwoHanded()
		{
			return true;
		}

		public void OnGUI()
		{
			if (Get.UserInput.AllGameControlsEnabled)
			{
				UiMatrix.Scale();
				GUI.depth = UiDepths.UiOpportunistic;
				GUI.Label(new Rect(740f, 500f, 150f, 35f), _locFile.Format("String_Damage", "Damage: {0}", new object[]
				{
					this.damage.ToString()
				}));
			}
		}
		
		public static ILocFile _locFile = Localisation.Loc.GetFile("Avatar_Items_ImpactSkill");
		
		/// <summary>
		/// Has no initializer, so it starts at 0 until changed.
		/// </summary>
		public float damage;
	}
}
