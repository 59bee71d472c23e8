/*
 * Local weapon controller block that fires nearby weapons at targets from its AI node. ReAdd
 * collects the weapons within two blocks along its six axis directions. Each aim pass filters the
 * node's prioritised targets through TargetSelection using the range, altitude, speed and size
 * settings. WeaponToTargetAiming then aims the weapons and keeps the ones that can aim in
 * CanAimList. FixedFire fires that list, so it acts on whatever the latest GiveAllAimOrders
 * produced. SetParameters1 and SetParameters2 copy packed Vector4 values into the range, altitude,
 * speed, size and fire rate settings.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Ai;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Weapons;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;

namespace SeltaVel.Blocks.Ai.WeaponControl
{
	public class AILocalWeaponControl : AiWeaponControlBlock
	{
		public static ILocFile _locFile;

		static AILocalWeaponControl()
		{
			AILocalWeaponControl._locFile = Loc.GetFile("AI_LocalWeaponController");
		}

		/// <summary>
		/// Sums only entries that are non-null and not deleted, so the total is 0 with no list or
		/// no live weapons.
		/// </summary>
		public float GPPUsed
		{
			get
			{
				float totalGpp = 0f;
				if (this.Weapons != null)
				{
					for (int i = 0; i < this.Weapons.Count; i++)
					{
						if (this.Weapons[i]?.IsNotDeleted ?? false)
						{
							totalGpp += this.Weapons[i].GPPUsed;
						}
					}
				}
				return totalGpp;
			}
		}

		/// <summary>
		/// Rebuilds the weapon list from scratch by probing 12 cells, one and two blocks along each
		/// local axis in both directions. Done is called even when the block has no construct,
		/// which leaves the list empty.
		/// </summary>
		public override void ReAdd()
		{
			this.Weapons.Clear();
			IAllConstructBlock constructableOrSubConstructable = this.GetConstructableOrSubConstructable();
			if (constructableOrSubConstructable != null)
			{
				this.Assess(base.LocalUp);
				this.Assess(base.LocalUp * 2);
				this.Assess(-base.LocalUp);
				this.Assess(-base.LocalUp * 2);
				this.Assess(base.LocalForward);
				this.Assess(base.LocalForward * 2);
				this.Assess(-base.LocalForward);
				this.Assess(-base.LocalForward * 2);
				this.Assess(base.LocalRight);
				this.Assess(base.LocalRight * 2);
				this.Assess(-base.LocalRight);
				this.Assess(-base.LocalRight * 2);
			}
			this.Weapons.Done();
		}

		/// <summary>
		/// Skips duplicates, since a weapon can be reached from more than one probed cell.
		/// </summary>
		protected override void CheckAndAddWeapon(ConstructableWeapon weapon)
		{
			if (!this.Weapons.Contains(weapon))
			{
				this.Weapons.Add(weapon);
			}
		}

		/// <summary>
		/// x and y set the range bracket; z and w set the altitude bracket.
		/// </summary>
		public override void SetParameters1(Vector4 v)
		{
			this.Data.RangeBracket.Lower = v.x;
			this.Data.RangeBracket.Upper = v.y;
			this.LwcData.AltitudeBracket.Lower = v.z;
			this.LwcData.AltitudeBracket.Upper = v.w;
		}

		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			// Targets kept from the old construct are dropped so no stale references survive the
			// loss.
			if (change.IsLostToConstructOrConstructLost)
			{
				this._approvedTargets.Clear();
			}
		}

		public override void SetParameters2(Vector4 v)
		{
			// Any x of 50 or more is taken as the maximum speed rather than a literal value.
			if (v.x >= 50f)
			{
				this.LwcData.MaximumSpeedToEngage.Us = this.LwcData.MaximumSpeedToEngage.Max;
			}
			else
			{
				this.LwcData.MaximumSpeedToEngage.Us = v.x;
			}
			this.LwcData.MinimumSizeToEngage.Us = v.y;
			// A z of exactly 2 leaves the fire rate as it is.
			if (v.z != 2f)
			{
				this.Data.MaximumFireRate.Us = v.z;
			}
		}

		public override void FixedFire()
		{
			// Firing runs only on a live block and never on a network client.
			if (!this.IsAlive || Net.NetworkType == NetworkType.Client)
			{
				return;
			}
			if (!this.LinkedUp || this.Node.IsInFiringMode(FiringType.Off))
			{
				return;
			}
			if (this.Data.MaximumFireRate == 0f)
			{
				return;
			}
			if (this.CanAimList.Count == 0)
			{
				return;
			}
			// The interval is the reciprocal of the rate and applies only below the maximum. For
			// example, a rate of 4 requires 0.25 to have passed since the last shot.
			float minimumInterval = 0f;
			if (this.Data.MaximumFireRate.LessThanMax)
			{
				minimumInterval = 1f / this.Data.MaximumFireRate;
			}
			if (this.LastFireTime.Since < minimumInterval)
			{
				return;
			}
			// The shared return object is reset on each call and carries the construct's gunner
			// reward, wrapped by the damage logger.
			this._ourFmr.Setup(0, this.LwcsDamageLoger.Decorate(this.MainConstruct.GunnerReward));
			this._ourFmr.FailSafe = this.failsafe;
			for (int i = 0; i < this.CanAimList.Count; i++)
			{
				ConstructableWeapon constructableWeapon = this.CanAimList[i];
				if (constructableWeapon.IsAlive)
				{
					// Weapons already under other control are left alone. Missile interaction is
					// set per weapon before each Fire call.
					if (!constructableWeapon.IsBeingControlled())
					{
						this._ourFmr.InteractWithMissiles = constructableWeapon.ShouldWeHitMissiles;
						constructableWeapon.Fire(this._ourFmr, false);
					}
				}
			}
			// The timer restarts only if some weapon actually fired, so a failed volley does not
			// delay the next attempt.
			if (this._ourFmr.GetFiredAny())
			{
				this.LastFireTime.Now();
			}
		}

		public override void GiveAllAimOrders()
		{
			this.GiveAimOrders();
		}

		/// <summary>
		/// Fills CanAimList, which FixedFire later walks. An unlinked or switched-off node returns
		/// early and leaves the previous list in place.
		/// </summary>
		protected void GiveAimOrders()
		{
			if (!this.LinkedUp || this.Node.IsInFiringMode(FiringType.Off))
			{
				return;
			}
			List<ITargetObjectJustEnoughToFireOn> approvedTargetList = this.GetApprovedTargetList();
			this.Aimer.Prepare(approvedTargetList, this.Weapons, this.failsafe);
			this.CanAimList = this.Aimer.GiveAimOrders(this.Priority, false);
		}

		/// <summary>
		/// The approval array runs parallel to the prioritised list by index. The returned list is
		/// this block's reused field, so it is rewritten on every call.
		/// </summary>
		private List<ITargetObjectJustEnoughToFireOn> GetApprovedTargetList()
		{
			List<TargetObject> prioritisedTargetList = this.Node.targetManager.GetPrioritisedTargetList();
			bool[] approvedTargetArray = this.Selection.GetApprovedTargetArray(this.Data, this.LwcData, prioritisedTargetList, base.GameWorldPosition);
			this._approvedTargets.Clear();
			for (int i = 0; i < prioritisedTargetList.Count; i++)
			{
				if (approvedTargetArray[i])
				{
					this._approvedTargets.Add(prioritisedTargetList[i]);
				}
			}
			return this._approvedTargets;
		}

		public bool ApproveEngagement(TargetObject TO)
		{
			return true;
		}

		/// <summary>
		/// Registers this controller with the AI node the feeler is passing through.
		/// </summary>
		public override void FeelerFlowDown(AiFeeler feeler)
		{
			feeler.Node.LocalWeaponControls.Add(this);
		}

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(AILocalWeaponControl._locFile.Get("SpecialName", "Local Weapon Controller (LWC)", true), AILocalWeaponControl._locFile.Get("SpecialDescription", "Fires connected weapons at the targets of the connected AI Mainframe", true)));
			// Shows the total controlled weapons alongside how many of them can aim at the current
			// targets.
			tip.Add(new ProTipSegment_TextAdjustable(500, string.Format(AILocalWeaponControl._locFile.Get("Tip_CurrentTargetsOf", "Controlling {0} weapons. {1} of these weapons can aim at current targets of the AI Mainframe", true),
				this.Weapons.Count, this.CanAimList.Count)), Position.Middle);
			if (this.failsafe)
			{
				tip.Add(new ProTipSegment_TextAdjustable(500, AILocalWeaponControl._locFile.Get("Tip_FailsafeConnected", "Has a failsafe connected", true)), Position.Middle);
			}
			else
			{
				tip.Add(new ProTipSegment_TextAdjustable(500, AILocalWeaponControl._locFile.Get("Tip_HasNoFailsafeConnected", "Has no failsafe connected", true)), Position.Middle);
			}
			tip.Add(new ProTipSegment_TextAdjustable(500, AILocalWeaponControl._locFile.Format("Tip_Priority", "Priority:  {0}", new object[] { this.Priority })), Position.Middle);
			tip.SetSpecial(UniqueTipType.RightClick, new ProTipSegment_TextAdjustableRight(500, AILocalWeaponControl._locFile.Get("Tip_PressQToConfigure", "Press <<Q>> to configure controller", true)));
		}

		/// <summary>
		/// Q opens the LWC configuration window for a single frame.
		/// </summary>
		public override void Secondary(Transform T)
		{
			new LwcUi(this).ActivateGui(this, GuiActivateType.SingleFrame);
		}

		public override BlockTechInfo GetTechInfo()
		{
			return new BlockTechInfo().AddStatement(AILocalWeaponControl._locFile.Get("TechInfo_TurretsForwards", "Connects to weapons and turrets forwards, back, up, down, left and right", true)).AddStatement(AILocalWeaponControl._locFile.Get("TechInfo_ConnectionRangeIs2Blocks", "Connection range is 2 blocks", true)).AddStatement(AILocalWeaponControl._locFile.Get("TechInfo_NoDiagonalBlocks", "No diagonal blocks are connected to", true)).AddStatement(AILocalWeaponControl._locFile.Get("TechInfo_ControlsCannons", "Controls cannons, missiles and Lasers", true)).AddStatement(AILocalWeaponControl._locFile.Get("TechInfo_ControlsAllCannons", "Controls all cannons, missiles and lasers on a turret", true)).AddStatement(AILocalWeaponControl._locFile.Get("TechInfo_LocalWeaponController", "Mainframe needs to detect targets for the Local Weapon Controller to engage them", true));
		}

		public LwcData LwcData { get; set; } = new LwcData(2U);

		public WeaponToTargetAiming Aimer = new WeaponToTargetAiming();

		/// <summary>
		/// Reused each aim pass, with room for 12 targets before it has to grow.
		/// </summary>
		private List<ITargetObjectJustEnoughToFireOn> _approvedTargets = new List<ITargetObjectJustEnoughToFireOn>(12);

		public TargetSelection Selection = new TargetSelection();

		private FiredMunitionReturn _ourFmr = new FiredMunitionReturn();
	}
}
