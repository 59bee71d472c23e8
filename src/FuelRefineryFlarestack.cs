/*
 * Refinery flare stack that counts itself on its node during a feeler pass, shows a flame sized by
 * how much gas the node last burned, and heats up in proportion to that burning. ComponentStart
 * builds the heat module and the flame. StateChanged then hooks the fixed-update flame refresh and
 * the heat module into the construct while the block belongs to it, and removes both when the
 * block is lost. The tooltip reports the current temperature.
 */
using System;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Effects;
using SeltaVel.Effects.Regulation.Particles;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class FuelRefineryFlarestack : OilToFuelComponent
{
	public BlockModule_Hot Hot { get; private set; }

	public override void ComponentStart()
	{
		// Heating under full usage is FlareMaxTemperature times the cooling fraction, so heating
		// and cooling balance at FlareMaxTemperature if cooling removes that fraction of the
		// temperature each second.
		this.Hot = new BlockModule_Hot(this)
		{
			TemperatureIncreaseUnderFullUsagePerSecond = FuelRefineryConstants.FlareMaxTemperature * FuelRefineryConstants.FlareStackCoolingPerSec,
			CoolingFractionPerSecond = FuelRefineryConstants.FlareStackCoolingPerSec
		};
		this.Hot.SetWeightings(Vector3.up);
		this.Hot.TotalTemperatureWeighting = 0.5f;
		// Unit tests skip the flame and leave gasFlame unset.
		if (!Constants.Get.IsUnitTesting)
		{
			this.SpawnFlare();
		}
	}

	private void SpawnFlare()
	{
		// The flame sits 7.5 units up in local space and is turned -90 degrees about X.
		GameObject gameObject = R_Particles.FlareStackFlame.InstantiateACopy(this.GameWorldPosition, this.GameWorldRotation, new Vector3(0f, 7.5f, 0f), Quaternion.Euler(-90f, 0f, 0f));
		base.GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject<CarriedObjectReference>(new CarriedObjectReference(this, gameObject, this.LocalPosition, this.LocalRotation, LevelOfDetail.Dead));
		this.gasFlame = new ParticleSystemWrapper(gameObject.GetComponent<ParticleSystem>(), false);
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			base.GetConstructable().SchedulerRestricted.RegisterForFixedUpdate(new Action<ITimeStep>(this.LateParticelSet));
			this.MainConstruct.HotObjectsRestricted.AddHotObject(this.Hot);
			return;
		}
		if (change.IsLostToConstructOrConstructLost)
		{
			base.GetConstructable().SchedulerRestricted.UnregisterForFixedUpdate(new Action<ITimeStep>(this.LateParticelSet));
			this.MainConstruct.HotObjectsRestricted.RemoveHotObject(this.Hot);
		}
	}

	private void LateParticelSet(ITimeStep dt)
	{
		// With no node, or no gas burned, the flame is switched off and no heat is added.
		if (this.Node == null || this.Node.LastGasBurnedFraction == 0f)
		{
			this.gasFlame.EnableEmission = false;
			return;
		}
		// A NaN temperature is reset to zero before usage is added, otherwise it would stay NaN.
		if (float.IsNaN(this.Hot.Temperature))
		{
			this.Hot.Temperature = 0f;
		}
		this.gasFlame.EnableEmission = true;
		this.gasFlame.StartSize = this.Node.LastGasBurnedFraction;
		this.Hot.AddUsage(this.Node.LastGasBurnedFraction, dt.DeltaTime);
	}

	protected override int ConnectionType
	{
		get
		{
			return 0;
		}
	}

	public override void FeelerFlowDown(FuelRefineryFeeler feeler)
	{
		this.Node.FlareStacks++;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		int width = 400;
		tip.SetSpecial_Name(FuelRefineryFlarestack._locFile.Get("SpecialName", "Flare stack", true), FuelRefineryFlarestack._locFile.Get("SpecialDescription", "Burns off dangerous gases to prevent explosions", true));
		// A NaN temperature displays as 0.
		float temperature = float.IsNaN(this.Hot.Temperature) ? 0f : this.Hot.Temperature;
		tip.Add(Position.Middle, new ProTipSegment_Text(width, FuelRefineryFlarestack._locFile.Format("Tip_Temperature", "Temperature: {0}", new object[]
		{
			temperature.R0()
		})));
		if (this.Node != null)
		{
			this.Node.GoverningBlock.AppendCommonTooltip(tip);
		}
	}

	public static ILocFile _locFile = Loc.GetFile("Refinery_FlareStack");

	public ParticleSystemWrapper gasFlame;
}
