/*
 * Configurable light block whose settings live in LightData. Any change there runs
 * ApplyParameters, which pushes colour, intensity and range onto a Unity light and drives a heat
 * module from the intensity. ItemSet must run before BlockStart, because it creates the heat
 * module that BlockStart and later calls use. StateChanged registers the fitting, its heat and its
 * shadow-setting listener with the construct, and removes them when the block is lost.
 */
using System;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using UnityEngine;
using UnityEngine.Rendering;

public class LightFitting : Block
{
	public LightFittingData LightData { get; set; } = new LightFittingData(1U);

	protected virtual float GuiHeight
	{
		get
		{
			return 330f;
		}
	}

	public override void ItemSet()
	{
		base.ItemSet();
		this.Hot = new BlockModule_Hot(this)
		{
			TemperatureIncreaseUnderFullUsagePerSecond = 20f,
			CoolingFractionPerSecond = 0.15f,
			AutorunLevel = 0f,
			TotalTemperatureWeighting = 0.02f
		};
		// The largest allowed range comes from the item's MaxRange variable, or 50 when that
		// variable is absent.
		this.LightData.MaxRange = this.item.Code.Variables.GetFloat("MaxRange", 50f);
	}

	public override void BlockStart()
	{
		this.LightData.SetChangeAction(new Action(this.ApplyParameters), false);
		base.BlockStart();
		this.Hot.SetWeightings(-this.LocalForward);
		if (!Constants.Get.IsUnitTesting)
		{
			this.ConfigureLight();
			this.OnShadowChanged();
		}
	}

	protected virtual void ConfigureLight()
	{
		CarriedObjectReference carriedObjectReference = base.GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject<CarriedObjectReference>(new CarriedObjectReference(this, R_Blocks.LightFittingLight.InstantiateACopy(base.GameWorldPosition, base.GameWorldRotation, Vector3.zero, Quaternion.identity), this.LocalPosition, this.LocalRotation, LevelOfDetail.Live));
		this.m_UnityLight = carriedObjectReference.ObjectItself.GetComponent<Light>();
		// Per-vertex rendering and low-resolution shadows are forced here, whatever the settings
		// in LightData.
		this.m_UnityLight.renderMode = LightRenderMode.ForceVertex;
		this.m_UnityLight.shadowResolution = LightShadowResolution.Low;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(LightFitting._locFile.Get("SpecialName", "Light fitting", true), LightFitting._locFile.Get("SpecialDescription", "Illuminates the surrounding area", true));
		tip.SetSpecial_Interaction(LightFitting._locFile.Get("Return_PressQToConfigure", "Press <<Q>> to configure", true));
	}

	public override void Secondary(Transform T)
	{
		new LightFittingUI<LightFitting>(this).ActivateGui(GuiActivateType.Stack);
	}

	protected virtual bool CustomGUI()
	{
		return false;
	}

	protected virtual void ApplyParameters()
	{
		// Does nothing until the light exists and the game is running, so settings changed earlier
		// take effect only through a later call.
		if (Constants.Get.IsInGame && this.m_UnityLight)
		{
			// Intensities at or below 0.1 switch the light off, so on the 0.1-step slider a value
			// of 0.1 disables it and 0.2 enables it.
			this.m_UnityLight.enabled = (this.LightData.Intensity.Us > 0.1f);
			this.m_UnityLight.color = this.LightData.Color.Us;
			this.m_UnityLight.intensity = this.LightData.Intensity.Us;
			this.m_UnityLight.range = this.LightData.Range.Us;
			// The heat autorun level is a tenth of the intensity: the slider maximum of 10 gives
			// 1, and the default of 1 gives 0.1.
			this.Hot.AutorunLevel = this.LightData.Intensity.Us / 10f;
			this.OnShadowChanged();
		}
	}

	public override void SetParameters1(Vector4 parameters)
	{
		// x, y and z become the colour with alpha fixed at 1, and w becomes the intensity.
		this.LightData.Color.Us = new Color(parameters.x, parameters.y, parameters.z, 1f);
		this.LightData.Intensity.Us = parameters.w;
		this.ApplyParameters();
	}

	public override void SetParameters2(Vector4 parameters2)
	{
		// Only x is read, and it becomes the range.
		this.LightData.Range.Us = parameters2.x;
		this.ApplyParameters();
	}

	public virtual void OnShadowChanged()
	{
		// Shadows are hard only when LightData asks for them and the player's ExtraShadows
		// graphics option is on; otherwise there are none.
		if (this.LightData.Shadows.Us == LightShadowsType.Off)
		{
			this.m_UnityLight.shadows = LightShadows.None;
			return;
		}
		if (ProfileManager.Instance.GetModule<MAdvGraphics>().ExtraShadows)
		{
			this.m_UnityLight.shadows = LightShadows.Hard;
			return;
		}
		this.m_UnityLight.shadows = LightShadows.None;
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			GameEvents.ShadowsSettingRedefined.RegWithEvent(new Action(this.OnShadowChanged), false);
			this.MainConstruct.iBlockTypeStorage.LightFittingStore.Add(this);
			this.MainConstruct.HotObjectsRestricted.AddHotObject(this.Hot);
			return;
		}
		if (change.IsLostToConstructOrConstructLost)
		{
			GameEvents.ShadowsSettingRedefined.UnregWithEvent(new Action(this.OnShadowChanged));
			this.MainConstruct.iBlockTypeStorage.LightFittingStore.Remove(this);
			this.MainConstruct.HotObjectsRestricted.RemoveHotObject(this.Hot);
		}
	}

	public static ILocFile _locFile = Loc.GetFile("Decor_LightFitting");

	protected Light m_UnityLight;

	private BlockModule_Hot Hot;
}
