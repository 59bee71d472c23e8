/*
 * Makes a block the root of a shield ring. BlockStart builds a recurring shield power request
 * whose three callbacks set the request level, size the ideal draw from ring length and drive, and
 * pass the received power to the RingShieldNode. BlockStart also picks the ring's plane from the
 * block's orientation. StateChanged adds the node sender and power user to the construct when the
 * block becomes available, and removes them when it is lost. Tooltip, status and the
 * secondary-interaction UI defer to the node when one exists.
 */
using System;
using SeltaVel.Common.Controls;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.RingShields
{
	public class RingShieldGenerator : Block, IGoverningBlock<RingShieldNode>, IGoverningBlock, IBlock, IAlive, IFlagState, IBlockWithNode<RingShieldNode>
	{
		public RingDirection RingDirection { get; private set; }

		public RingShieldNode Node { get; set; }

		public INode NodeInterface
		{
			get
			{
				return this.Node;
			}
		}

		public PowerUserData PriorityData { get; set; } = new PowerUserData(34852u);

		public AdvRespondingModuleVariableGoverner DriveGoverner { get; set; } = new AdvRespondingModuleVariableGoverner(0u);

		public override void BlockStart()
		{
			// The callbacks run against Node, so the power system must not invoke them before this
			// block has a node.
			this._powerUse = new PowerRequestRecurring(this, PowerRequestType.Shield, this.PriorityData.Get, this.PriorityData.Set)
			{
				PowerUsePerFixedStep = 0f,
				fnSetRequestLevel = new Action<IPowerRequestRecurring>(this.Allow),
				fnCalculateIdealPowerUse = new Action<IPowerRequestRecurring>(this.IdealUsage),
				fnUseAllocatedPower = new Action<IPowerRequestRecurring>(this.Run)
			};
			this.DriveGoverner.ConfigureAdvanced(this, null, 1f, 0f, 1f, 0.5f);
			// RingDirection is the plane spanned by the local forward and local up axes. For
			// example, forward along y with up along x gives ForwardBackwards_XY. The final else
			// branch covers forward along z: up along y gives RightLeft_ZY, otherwise UpDown_ZX.
			if (this.LocalForward == Vector3i.up || this.LocalForward == Vector3i.down)
			{
				if (this.LocalUp == Vector3i.right || this.LocalUp == Vector3i.left)
				{
					this.RingDirection = RingDirection.ForwardBackwards_XY;
					return;
				}
				this.RingDirection = RingDirection.RightLeft_ZY;
				return;
			}
			else if (this.LocalForward == Vector3i.right || this.LocalForward == Vector3i.left)
			{
				if (this.LocalUp == Vector3i.up || this.LocalUp == Vector3i.down)
				{
					this.RingDirection = RingDirection.ForwardBackwards_XY;
					return;
				}
				this.RingDirection = RingDirection.UpDown_ZX;
				return;
			}
			else
			{
				if (this.LocalUp == Vector3i.up || this.LocalUp == Vector3i.down)
				{
					this.RingDirection = RingDirection.RightLeft_ZY;
					return;
				}
				this.RingDirection = RingDirection.UpDown_ZX;
				return;
			}
		}

		/// <summary>
		/// Stores the provided fraction, which feeds ScaledRingAreaPower. Adds the allocated power
		/// to the node's EnergyUsed charge.
		/// </summary>
		private void Run(IPowerRequestRecurring request)
		{
			this.Node.PowerFraction = request.FractionOfPowerUsePerFixedStepThatWasProvided;
			this.Node.AddUsage(request.PowerAllocated);
		}

		private void IdealUsage(IPowerRequestRecurring request)
		{
			// The draw grows with ring length and with the square of drive. A 20-long ring at
			// drive 0.5 needs 20 * 0.25 * 30 = 150 per fixed step, while full drive needs 600.
			request.PowerUsePerFixedStep = this.Node.RingLength * Mathf.Pow(this.DriveGoverner.ControlValueNow, 2f) * 30f;
			// Allow sets InitialRequestLevel to 0 or 1, so IdealPower is either zero or the full
			// per-step draw.
			request.IdealPower = request.PowerUsePerFixedStep * request.InitialRequestLevel;
		}

		private void Allow(IPowerRequestRecurring request)
		{
			// Resetting to zero first means a broken ring, a zero enclosed area or zero drive
			// requests no power at all.
			request.InitialRequestLevel = 0f;
			if (this.Node.RingFormed && this.Node.RingArea > 0f && this.DriveGoverner.ControlValueNow > 0f)
			{
				request.InitialRequestLevel = 1f;
			}
		}

		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			// AddRemove receives every change, so the drive governor follows this block's
			// availability both ways.
			this.MainConstruct.ControlsRestricted.RespondingModules.AddRemove(change, this.DriveGoverner);
			if (change.IsAvailableToConstruct)
			{
				// The sender and the power user are added and removed together. The return keeps
				// an available change from reaching the removal branch.
				this.MainConstruct.NodeSetsRestricted.RingShieldNodes.AddSender(this);
				this.MainConstruct.PowerUsageCreationAndFuelRestricted.AddRecurringPowerUser(this._powerUse);
				return;
			}
			if (change.IsLostToConstructOrConstructLost)
			{
				this.MainConstruct.NodeSetsRestricted.RingShieldNodes.RemoveSender(this);
				this.MainConstruct.PowerUsageCreationAndFuelRestricted.RemoveRecurringPowerUser(this._powerUse);
			}
		}

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			tip.SetSpecial_Name(RingShieldGenerator._locFile.Get("SpecialName", "Shield generator", true), RingShieldGenerator._locFile.Get("SpecialDescription", "The shield generator is the root block of shield rings. These shield rings buff the armour class of blocks in the vehicle.", true));
			// Node is null until the block joins a node set, so only the generic name and
			// description show then.
			if (this.Node != null)
			{
				this.Node.AppendToolTip(tip);
				tip.SetSpecial_Interaction(RingShieldGenerator._locFile.Get("Tip_PressQToEdit", "Press <<Q>> to edit the shield strength of this ring", true));
			}
		}

		public override BlockTechInfo GetTechInfo()
		{
			BlockTechInfo blockTechInfo = new BlockTechInfo();
			blockTechInfo.AddStatement(RingShieldGenerator._locFile.Get("TechInfo_ShieldProjectorExists", "Shield projectors are turned off if a shield generator exists on the vehicle- they cannot co-exist.", true)).AddStatement(RingShieldGenerator._locFile.Get("TechInfo_ShieldingRingsContribute", "Shielding rings contribute to armour class of blocks against projectiles and lasers", true)).AddStatement(RingShieldGenerator._locFile.Get("TechInfo_ShieldingIsSplit", "Shielding is split into three axes: forwards/backward, right/left, up/down", true)).AddStatement(RingShieldGenerator._locFile.Get("TechInfo_ProjectileIsComing", "If a projectile is coming in exactly on one of these axes then it AC will be buffed entirely using that axis, otherwise the buff will come from a weighted combination of all three (depending on direction)", true)).AddStatement(RingShieldGenerator._locFile.Get("TechInfo_ShieldBuffDepends", "Shield buff depends on the area contained within the shield ring. The length of the ring contributes to the area.", true)).AddStatement(RingShieldGenerator._locFile.Get("TechInfo_BrokenShieldRing", "Broken or incomplete shield rings provide no buff", true)).AddStatement(RingShieldGenerator._locFile.Get("TechInfo_IonPipe", "The \"ion pipe\" on the generator's upwards surface must be within the area of the ring or the ring's area will not be correctly calculated", true));
			return blockTechInfo;
		}

		public override void CheckStatus(IStatusUpdate updater)
		{
			base.CheckStatus(updater);
			if (this.Node != null)
			{
				this.Node.CheckStatus(updater, this);
			}
		}

		public override void Secondary(Transform t)
		{
			if (this.Node != null)
			{
				new ShieldGeneratorUi(this.Node.GoverningBlock).ActivateGui(GuiActivateType.Stack);
			}
		}

		static RingShieldGenerator()
		{
			RingShieldGenerator._locFile = Loc.GetFile("Shields_Ring_Generator");
		}

		/// <summary>
		/// Assigned in BlockStart. StateChanged and RingShieldNode.AppendToolTip dereference it, so
		/// they rely on BlockStart having run.
		/// </summary>
		public IPowerRequestRecurring _powerUse;

		public static ILocFile _locFile;
	}
}
