/*
 * Makes a crank-shaft part work as a drill whose contact damage follows the shaft speed. Once
 * linked up, ExtraCollisionDamage offers damage and armour piercing for one fixed step.
 * ReturnExtraCollisionDamage then converts the damage actually done back into kinetic energy,
 * which it charges to the shared shaft node. FeelerFlowDown flags that node as carrying a drill.
 * Secondary and the tooltip both leave configuration to the base class when the node's governor is
 * a gearbox.
 */
using System;
using SeltaVel.Blocks.SteamEngines.Ui;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Blocks.SteamEngines;

public class SteamCrankDrill : SteamCrankShaft
{
	protected override int ConnectionType
	{
		get
		{
			return 0;
		}
	}

	protected override bool IsDrill
	{
		get
		{
			return true;
		}
	}

	public override bool ShallIApplyCollisionDamage()
	{
		return false;
	}

	public override bool IsThereExtraCollisionDamage()
	{
		return this.LinkedUp;
	}

	public override void FeelerFlowDown(SteamCrankFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		// Set after the base walk, so the flag lands on the node the feeler has just assigned.
		feeler.Node.HasDrill = true;
	}

	public override Vector2 ExtraCollisionDamage(Vector3 vel)
	{
		if (!this.LinkedUp)
		{
			return Vector2.zero;
		}
		// Stamps the time of the latest damage request into the public _lastDamageTime.
		this._lastDamageTime.Now();
		// Energy for one fixed step scales with the shaft's share of the size's maximum speed. For
		// example, 100 energy/s at 5 Hz out of 10 Hz with a 0.02 s step gives f = 100 × 0.5 × 0.02
		// = 1. The returned vector carries damage in x and DrillAp in y.
		float f = this.Size.DrillEnergyPerSec * (this.Node.CurrentRotationHz / (float)this.Node.Size.MaxShaftRotationHz) * GameTimer.Instance.FixedDeltaTimeCache;
		return new Vector2(SteamConstants.DrillDamagePerEnergy * f, SteamConstants.DrillAp);
	}

	public override void ReturnExtraCollisionDamage(float damageDone)
	{
		// Dividing by the same DrillDamagePerEnergy used in ExtraCollisionDamage turns damage back
		// into energy. The node therefore accumulates the energy actually spent, not the amount
		// offered.
		this.Node.DrillKineticUsed += damageDone / SteamConstants.DrillDamagePerEnergy;
	}

	public override void Secondary(Transform T)
	{
		if (!this.LinkedUp)
		{
			return;
		}
		if (this.Node.GovernorType == SteamPartType.Gearbox)
		{
			base.Secondary(T);
			return;
		}
		SeltaVel.Common.Controls.Uis.ResponderUi ui = SteamDrillUiHelper.GetUi(this);
		if (ui != null)
		{
			ui.ActivateGui(GuiActivateType.Standard);
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		tip.SetSpecial_Name(this.item.DisplayName + SteamSharedUiHelper.GetSteamSystemIdString(this.Stats), this.item.Description.ToString());
		if (!this.LinkedUp)
		{
			return;
		}
		// The bar fill is measured against the node's MaxRotationHz, while both energy figures
		// below are scaled by the size's MaxShaftRotationHz.
		float pct = Mathf.Clamp01(this.Node.CurrentRotationHz / this.Node.MaxRotationHz);
		float energyPerSec = Rounding.R0(this.Size.DrillEnergyPerSec * this.Node.CurrentRotationHz / (float)this.Node.Size.MaxShaftRotationHz);
		float maxEnergyPerSec = Rounding.R0(this.Size.DrillEnergyPerSec * this.Node.MaxRotationHz / (float)this.Node.Size.MaxShaftRotationHz);
		tip.Add(Position.NextSegment, new ProTipSegment_BarWithTextOnIt(SteamConstants.TooltipBarWidth, SteamCrankDrill._locFile.Format("Tip_DrillKineticUsedPerSec", "Contact kinetic energy used/s {0}/{1}", new object[]
		{
			energyPerSec,
			maxEnergyPerSec
		}), pct, true));
		SteamSharedUiHelper.AppendShaftKineticEnergyBar(tip, this.Node, null);
		SteamSharedUiHelper.AppendFrictionBar(tip, this.Node);
		// This is the per-second form of the damage in ExtraCollisionDamage: the rounded energy
		// rate times DrillDamagePerEnergy, with no timestep.
		tip.Add(Position.NextSegment, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, SteamCrankDrill._locFile.Format("Tip_DrillDamageContact", "Contact damage/s:", Array.Empty<object>()), Rounding.R0(energyPerSec * SteamConstants.DrillDamagePerEnergy), true, 0.2f));
		tip.Add(Position.NextSegment, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, SteamCrankDrill._locFile.Format("Tip_DrillArmourPiercing", "Armour piercing:", Array.Empty<object>()), SteamConstants.DrillAp, true, 0.2f));
		tip.Add(Position.NextSegment, new ProTipSegment_TextWithValue(SteamConstants.TooltipWidth, SteamCrankDrill._locFile.Format("Tip_DrillDamagePerKinetic", "Damage/kinetic energy used:", Array.Empty<object>()), SteamConstants.DrillDamagePerEnergy, true, 0.2f));
		// The Q prompt appears only in the cases where Secondary opens the drill UI.
		if (this.Node.GovernorType != SteamPartType.Gearbox)
		{
			tip.SetSpecial_Interaction(SteamCrankDrill._locFile.Get("Tip_PressQToConfigure", "Press <<Q>> to configure the drill", true));
		}
	}

	public readonly GameTime _lastDamageTime = new GameTime();

	public static ILocFile _locFile = Loc.GetFile("Steam_Crank_Drill");
}
