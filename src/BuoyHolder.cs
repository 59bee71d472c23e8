/*
 * Holds a buoy that a missile carries out as a remote sensor. While idle, a display object carried
 * on the construct shows the buoy. UsedBy records the missile and its decoy component and hides
 * the display; NoLongerUsedBy, only for that same missile, clears both and shows the display
 * again. While deployed, the sensor position follows the buoy and power is needed while switched
 * on. Unless a launch-pad winch still holds the missile by cable, the buoy adds a distance-based
 * wireless signature and can be jammed by ECM. Subclasses supply the display object.
 */
using System;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Detection.Datas;


public abstract class BuoyHolder : AiDetectionComponent
{
	public static ILocFile _locFile;

	private CarriedObjectReference _displayReference;

	/// <summary>
	/// IsAvailable and IsRunning both derive from Missile alone, so they are always opposite.
	/// </summary>
	public bool IsAvailable => Missile == null;

	protected bool IsRunning => Missile != null;

	protected SeltaVel.Ftd.Missiles.Missile Missile { get; private set; }

	protected SeltaVel.Ftd.Missiles.Components.MissileDecoy Buoy { get; private set; }

	/// <summary>
	/// Buoy is null unless running, so this is only usable while IsRunning is true.
	/// </summary>
	protected bool SensorUnderWater => Buoy.IsUnderWater;

	public override string ErrorStringFlowdown
	{
		get
		{
			// Testing IsRunning first matters because IsJammed can reach HasCableConnection, which
			// reads Missile.LaunchPad.
			if (!IsRunning)
			{
				ILocFile locFile = BuoyHolder._locFile;
				string tag = "String_BuoyNotLaunched";
				string defaultLine = "Buoy not launched";
				bool report = true;
				return locFile.Get(tag, defaultLine, report);
			}
			if (IsJammed())
			{
				ILocFile locFile = BuoyHolder._locFile;
				string tag = "String_Jammed";
				string defaultLine = "Jammed by ECM";
				bool report = true;
				return locFile.Get(tag, defaultLine, report);
			}
			return "";
		}
	}

	/// <summary>
	/// While running, the sensor sits at the buoy; otherwise it sits at the block itself.
	/// </summary>
	public override Vector3 PositionOfSensor => IsRunning ? Buoy.Position : GameWorldPosition;

	public void UsedBy(SeltaVel.Ftd.Missiles.Missile missile, SeltaVel.Ftd.Missiles.Components.MissileDecoy buoy)
	{
		Missile = missile;
		Buoy = buoy;
		// IsNotDeleted guards the display reference once the block is gone.
		if (IsNotDeleted)
		{
			_displayReference.SetActive(false);
		}
	}

	public void NoLongerUsedBy(SeltaVel.Ftd.Missiles.Missile missile)
	{
		// A release from a different missile is ignored, so a stale call cannot free a holder that
		// a newer missile is using.
		if (Missile == missile)
		{
			Missile = null;
			Buoy = null;
			if (IsNotDeleted)
			{
				_displayReference.SetActive(true);
			}
		}
	}

	public bool HasCableConnection()
	{
		// Any winch that is in use and whose harpoon owner is this missile counts as a cable.
		// Missile must be non-null here.
		foreach (MissileWinch missileWinch in Missile.LaunchPad.Winches)
		{
			if (missileWinch.IsUsed && missileWinch.HarpoonOwner == Missile)
			{
				return true;
			}
		}
		return false;
	}

	public float WirelessSignature()
	{
		if (!ParametersAndMaths.OnOff)
		{
			return 0f;
		}
		if (!IsRunning)
		{
			return 0f;
		}
		if (!Buoy.IsActive())
		{
			return 0f;
		}
		if (HasCableConnection())
		{
			return 0f;
		}
		// For example, a buoy 200 m from the block contributes 200 times
		// WirelessSignaturePerBuoyDistance. Each guard above yields 0 instead.
		return (Buoy.Position - GameWorldPosition).magnitude * DetectionConstants.WirelessSignaturePerBuoyDistance;
	}

	public bool IsJammed()
	{
		// A cable connection makes the buoy immune to ECM jamming even when the construct is
		// ECM-jammed.
		return (MainConstruct as MainConstruct).ECMJammed && !HasCableConnection();
	}

	public override bool NeedsPower()
	{
		return IsRunning && ParametersAndMaths.OnOff;
	}

	public override void ComponentStart()
	{
		base.ComponentStart();
		// Under unit testing, _displayReference is never created.
		if (Constants.Get.IsUnitTesting)
		{
			return;
		}
		_displayReference = new CarriedObjectReference(this, GetTheBuoyGameObject(), (Vector3)LocalPosition, LocalRotation, LevelOfDetail.Medium);
		// The display is carried by the construct or sub-construct that owns this block.
		GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(_displayReference);
		_displayReference.SetLocalPosition(Vector3.zero);
		_displayReference.SetLocalRotation(Quaternion.identity);
		_displayReference.SetActive(true);
		_displayReference.ObjectItself.AddComponent<MeshRenderer>();
		// The material is looked up by this fixed id and applied across all levels of detail.
		Guid guid = new Guid("eabeb77e-1b27-46b9-a6d2-3996f4741749");
		_displayReference.SetMaterialOnAllLevels(Configured.i.Materials.Find(guid, out bool materialFound), 5);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		// The branches below mirror WirelessSignature: not deployed, cabled, or wireless with a
		// rounded figure.
		string deployState = IsRunning
			? BuoyHolder._locFile.Get("Tip_CurrentlyDeployed", "Currently deployed on a missile", true)
			: BuoyHolder._locFile.Get("Tip_Waiting", "Waiting to be deployed", true);
		tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, deployState), Position.BottomMid);
		if (!IsRunning)
		{
			tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, BuoyHolder._locFile.Get("Tip_BuoySignatureNotDeployed", "No wireless signature while not deployed", true)), Position.BottomMid);
		}
		else if (HasCableConnection())
		{
			tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, BuoyHolder._locFile.Get("Tip_BuoySignatureCable", "Connected by a cable so not adding wireless signature", true)), Position.BottomMid);
		}
		else
		{
			object[] formatArgs = new object[] { Rounding.R1(WirelessSignature()) };
			tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, BuoyHolder._locFile.Format("Tip_BuoySignatureWireless", "Using a wireless connection and adding {0}m to the vehicle's wireless signature", formatArgs)), Position.BottomMid);
			MainConstruct mainConstruct = MainConstruct as MainConstruct;
			// ECM lines appear only when ECMStrength is positive; an ECMJamChance of 0.25 displays
			// as 25%.
			if (mainConstruct.ECMStrength > 0f)
			{
				formatArgs = new object[] { Rounding.R0(100f * mainConstruct.ECMJamChance) };
				tip.Add(Position.Bottom, new ProTipSegment_TextAdjustable(500, BuoyHolder._locFile.Format("Tip_ECMJamChance", "Jam chance from hostile ECM: {0}%", formatArgs)));
				if (IsJammed())
				{
					tip.Add(Position.Bottom, new ProTipSegment_TextAdjustable(500, BuoyHolder._locFile.Get("Tip_ECMJammed", "Reception jammed by ECM", true)));
				}
			}
		}
	}

	/// <summary>
	/// Supplies the object shown on the holder while no buoy is deployed.
	/// </summary>
	protected abstract GameObject GetTheBuoyGameObject();

	static BuoyHolder()
	{
		// Every BuoyHolder subclass shares the "Detection_BuoyHolder" file.
		BuoyHolder._locFile = Loc.GetFile("Detection_BuoyHolder");
	}
}
