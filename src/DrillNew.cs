/*
 * Defines the blocks of a drill assembly and a drive-maintainer control block. The Drill registers
 * itself as a sender in the construct's DrillNodeSet and in the melee weapon store while it
 * belongs to a construct. Each drill component, in FeelerFlowDown, adds one to a counter on the
 * shared DrillNode that Drill reads its tooltip details from. DriveMaintainer nudges one drive
 * channel up or down while a stimulus is held, and sets it to zero when opposite stimuli arrive
 * within a frame of each other. A pointer mesh shows the current value when the camera is close.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Blocks;
using SeltaVel.Blocks.Drills;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using ILoc = SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile;
using Loc = SeltaVel.Localisation.Loc;
using Position = SeltaVel.Ui.Tips.Position;

public class Drill : OnOffBlock, IGoverningBlock<DrillNode>
{
	public Drill()
	{
	}

	/// <summary>
	/// Builds the tooltip from localisation entries with built-in fallback text, then lets the node
	/// add its own lines if one is attached.
	/// </summary>
	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(Drill._locFile.Get("SpecialName", "Drill", true), Drill._locFile.Get("SpecialDescription", "Controls the drill assembly. You can turn the drill on and off here", true)));
		tip.SetSpecial(UniqueTipType.UserDefinedKey1, new ProTipSegment_TextAdjustableRight(500, Drill._locFile.Get("Tip_PressQToToggle", "Press <<Q>> to toggle the drill on/off", true)));
		tip.Add(Position.Middle, new ProTipSegment_Text(500, Drill._locFile.Format("Tip_Firepower", "Firepower: <<{0}>>", new object[]
		{
			this.GetFirePower().R2()
		})));
		// Node can be null when no node is attached, so the node's part of the tooltip is skipped.
		if (this.Node != null)
		{
			this.Node.AppendTip(tip);
		}
	}

	public override void SetParameters1(Vector4 v)
	{
		// Only the x component is used; it becomes this block's value of the on/off fraction.
		this.OnOffData.Fraction.Us = v.x;
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		IMainConstructBlock mainConstruct;
		// The return below means a single change never runs both the add and the remove branch.
		if (change.IsAvailableToConstruct)
		{
			mainConstruct = this.MainConstruct;
			// Becoming a sender in the DrillNodeSet is what links this drill to a DrillNode;
			// removal below mirrors it so a lost drill stays out of both the set and the melee
			// store.
			mainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<DrillNodeSet>().AddSender(this);
			this.MainConstruct.iBlockTypeStorage.MeleeWeaponsStore.Add(this);
			return;
		}
		if (change.IsLostToConstructOrConstructLost)
		{
			mainConstruct = this.MainConstruct;
			mainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<DrillNodeSet>().RemoveSender(this);
			this.MainConstruct.iBlockTypeStorage.MeleeWeaponsStore.Remove(this);
		}
	}

	/// <summary>
	/// This is a fixed value, whatever the node holds. The tooltip shows it after passing it
	/// through R2.
	/// </summary>
	public override float GetFirePower()
	{
		return 0.01f;
	}

	public DrillNode Node { get; set; }

	/// <summary>
	/// Exposes the same Node through the INode type for IGoverningBlock; it is null whenever Node
	/// is null.
	/// </summary>
	public INode NodeInterface
	{
		get
		{
			return this.Node;
		}
	}

	public static ILoc _locFile = Loc.GetFile("Drills_Drill");
}

public class DrillBitLarge : DrillBit
{
	public DrillBitLarge()
	{
	}

	public override void ComponentStart()
	{
		// These sizes are set after the base start, so they replace anything the base set for
		// these two fields.
		base.ComponentStart();
		this.DrillSize = 1;
		this.DrillCheckAgainRadius = 3.5f;
	}

	public override void FeelerFlowDown(DrillFeeler feeler)
	{
		// The base runs first, then the large-bit count on the shared node goes up by one for each
		// bit the feeler reaches.
		base.FeelerFlowDown(feeler);
		this.Node.LargeDrillBits++;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(DrillBitLarge._locFile.Get("SpecialName", "Large drill bit", true), DrillBitLarge._locFile.Get("SpecialDescription", "Super damaging when up at maximum speed...", true)));
	}

	public static ILoc _locFile = Loc.GetFile("Drills_Bit_Large");
}

public class DrillBitSmall : DrillBit
{
	public override void FeelerFlowDown(DrillFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		this.Node.SmallDrillBits++;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(DrillBitSmall._locFile.Get("SpecialName", "Small drill bit", true), DrillBitSmall._locFile.Get("SpecialDescription", "Super damaging when up at maximum speed. Higher armour pierce value than the large drill.", true)));
	}

	public static ILoc _locFile = Loc.GetFile("Drills_Bit_Small");
}

public class DrillExtension : DrillMoving
{
	protected override int ConnectionType
	{
		get
		{
			return 2;
		}
	}

	public override void FeelerFlowDown(DrillFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		this.Node.Extensions++;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(DrillExtension._locFile.Get("SpecialName", "Drill extension", true), DrillExtension._locFile.Get("SpecialDescription", "Connects distant drill bits to the drill", true)));
	}

	public static ILoc _locFile = Loc.GetFile("Drills_Extension");
}

public class DrillExtensionSplitter : DrillExtension
{
	/// <summary>
	/// A splitter whose send directions include Up gets its mesh turned 90 degrees about z, so the
	/// mesh faces that way.
	/// </summary>
	public override void FinalOptionalInitialisationStage()
	{
		base.FinalOptionalInitialisationStage();
		if (this.item.Code.GroupConnectionInfo.SendDirections.Up)
		{
			this.ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 0f, 90f));
		}
	}

	/// <summary>
	/// The body is empty, so the splitter does nothing with spinAngle.
	/// </summary>
	public override void Rotate(float spinAngle)
	{
	}
}

public class DrillPowerInput : DrillComponent
{
	protected override int ConnectionType
	{
		get
		{
			return 0;
		}
	}

	/// <summary>
	/// Unlike the bits and extensions, this does not call the base method; it only counts itself on
	/// the node.
	/// </summary>
	public override void FeelerFlowDown(DrillFeeler feeler)
	{
		this.Node.PowerInputs++;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(DrillPowerInput._locFile.Get("SpecialName", "Drill power input", true), DrillPowerInput._locFile.Get("SpecialDescription", "Increases the speed at which the drill gets up to maximum revs", true)));
		// LinkedUp is false when the input is not joined to the assembly, and the tooltip then
		// adds a hint on how to connect it.
		if (!this.LinkedUp)
		{
			tip.SetSpecial(UniqueTipType.UserDefinedKey2, new ProTipSegment_TextAdjustable(500, DrillPowerInput._locFile.Get("Tip_NotConnected", "<!Not connected.!> Connect directly to Drill, other power inputs or torque amplifiers", true)));
		}
	}

	public static ILoc _locFile = Loc.GetFile("Drills_PowerInput");
}

public class DrillTorqueAmplifier : DrillComponent
{
	protected override int ConnectionType
	{
		get
		{
			return 1;
		}
	}

	/// <summary>
	/// This also skips the base method and only adds one to the node's torque-amplifier count.
	/// </summary>
	public override void FeelerFlowDown(DrillFeeler feeler)
	{
		this.Node.TorqueAmplifiers++;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(DrillTorqueAmplifier._locFile.Get("SpecialName", "Drill torque amplifier", true), DrillTorqueAmplifier._locFile.Get("SpecialDescription", "Increases the maximum speed of the drill", true)));
		if (!this.LinkedUp)
		{
			tip.SetSpecial(UniqueTipType.UserDefinedKey2, new ProTipSegment_TextAdjustable(500, DrillTorqueAmplifier._locFile.Get("Tip_NotConnected", "<!Not connected.!> Connect directly to Drill, other torque amplifiers or power inputs.", true)));
		}
	}

	public static ILoc _locFile = Loc.GetFile("Drills_TorqueAmplifier");
}

public class DriveMaintainer : BlockWithControl
{
	public DriveMaintainer()
	{
	}

	public override void BlockStart()
	{
		base.BlockStart();
		this._pointer = this.CarryThisWithUs(0, LevelOfDetail.High);
		// Reading material gives this renderer its own instance, so turning the outline off here
		// changes only this pointer. That instance is destroyed on permanent removal.
		this._instancedPointerMaterial = this._pointer.ObjectItself.GetComponent<MeshRenderer>().material;
		this._instancedPointerMaterial.SetFloat("_Outline", 0f);
	}

	protected override void RunControl(StimulusDirection stimDirection)
	{
		// Each direction stores the frame it last arrived on. If the other direction came in the
		// same or the previous frame, the channel is set to 0 instead of moving. For example,
		// negative at frame 101 after positive at frame 100 passes 101 <= 100 + 1 and sets the
		// drive to 0.
		if (stimDirection == StimulusDirection.Negative)
		{
			this._frameNeg = GameTimer.Instance.FrameCounter;
			if (this._frameNeg <= this._framePos + 1UL)
			{
				this.MainConstruct.AdvStimuliiRestricted.Drives.SetDrive(this.Data.Channel, 0f);
				return;
			}
			this.Change(-1f);
			return;
		}
		else
		{
			if (stimDirection == StimulusDirection.Positive)
			{
				this._framePos = GameTimer.Instance.FrameCounter;
				if (this._framePos <= this._frameNeg + 1UL)
				{
					this.MainConstruct.AdvStimuliiRestricted.Drives.SetDrive(this.Data.Channel, 0f);
					return;
				}
				this.Change(1f);
			}
			return;
		}
	}

	/// <summary>
	/// The step scales with frame time, so holding a direction changes the drive by about 0.16 per
	/// second. At 60 fps that is about 0.0027 per frame, and going from -1 to +1 takes about 12.5
	/// seconds.
	/// </summary>
	public void Change(float sign)
	{
		this.MainConstruct.AdvStimuliiRestricted.Drives.AddToDrive(this.Data.Channel, sign * DriveMaintainer.changePerSec * Time.deltaTime);
	}

	public void SetDrive(float n)
	{
		this.MainConstruct.AdvStimuliiRestricted.Drives.SetDrive(this.Data.Channel, n);
	}

	public float GetDrive()
	{
		return this.MainConstruct.AdvStimuliiRestricted.Drives.GetDrive(this.Data.Channel);
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			this.MainConstruct.iBlockTypeStorage.DriveMaintainerStore.Add(this);
			// The gauge refresh is tied to the same state change as the store entry and is
			// unregistered in the mirror branch.
			this.GetConstructable().SchedulerRestricted.RegisterForUpdate(new Action<ITimeStep>(this.UpdateGauge));
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			this.MainConstruct.iBlockTypeStorage.DriveMaintainerStore.Remove(this);
			this.GetConstructable().SchedulerRestricted.UnregisterForUpdate(new Action<ITimeStep>(this.UpdateGauge));
		}
		if (change.IsPermanentlyRemovedOrConstructDestroyed)
		{
			UnityEngine.Object.Destroy(this._instancedPointerMaterial);
		}
	}

	public override void Secondary(Transform T)
	{
		new DriveMaintainerGUI(this).ActivateGui(GuiActivateType.Push);
	}

	/// <summary>
	/// The pointer is only refreshed when the camera is under 20 units away.
	/// </summary>
	public void UpdateGauge(ITimeStep dt)
	{
		if (this.MainConstruct.CameraDistance.Distance < 20f)
		{
			float maxDrive = 1f;
			float minDrive = -1f;
			float drive = 0f;
			drive = this.MainConstruct.AdvStimuliiRestricted.Drives.GetDrive(this.Data.Channel);
			// Values outside -1 to +1 leave the pointer at its last angle instead of moving it
			// past the dial.
			if (drive <= maxDrive && drive >= minDrive)
			{
				float driveFraction = (drive - minDrive) / (maxDrive - minDrive);
				// This maps the drive onto a 320-degree arc centred on zero. A drive of -1 gives
				// -160 degrees, 0 gives 0, and +1 gives 160.
				float z = driveFraction * 320f + 20f - 180f;
				this._pointer.SetLocalRotation(Quaternion.Euler(0f, z, 0f));
			}
		}
	}

	public override void SetParameters1(Vector4 v)
	{
		// Only w is read; a fractional value is cut toward zero by the int cast.
		this.Data.Channel.Us = (int)v.w;
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(DriveMaintainer._locFile.Get("TechInfo_ControlsPrimaryStimDrive", "Controls first stim drive, second stim drive and thrid stim drive. These are like the Primary, Secondary and Tertiary propulsion drives but controllable only from this component", true)).AddStatement(DriveMaintainer._locFile.Get("TechInfo_CanBeSetBetween", "Drives can be set between -1 and +1", true)).AddStatement(DriveMaintainer._locFile.Get("TechInfo_PropulsionComponents", "Propulsion components can be driven by one or move drives", true));
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(DriveMaintainer._locFile.Get("SpecialName", "Drive maintainer", true), DriveMaintainer._locFile.Get("SpecialDescription", "Allows adjustment of first, second and third stim drives from the Complex Controller.", true)));
		tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, DriveMaintainer._locFile.Format("Tip_Controlling", "Controlling {0}. Current value is {1}.", new object[]
		{
			this.Data.ChannelName(),
			this.GetDrive().R3()
		})), Position.Middle);
		tip.SetSpecial(UniqueTipType.UserDefinedKey1, new ProTipSegment_TextAdjustableRight(500, DriveMaintainer._locFile.Get("Tip_PressQToChange", "Press <<Q>> to change the settings", true)));
	}

	/// <summary>
	/// The drive channel this block reads and writes; SetParameters1 can replace it.
	/// </summary>
	public DriveData Data { get; set; } = new DriveData(1U);

	public static ILoc _locFile = Loc.GetFile("Control_DriveMaintainer");

	private static float changePerSec = 0.16f;

	private ICarriedObjectReference _pointer;

	private Material _instancedPointerMaterial;

	/// <summary>
	/// These hold frame-counter values. They start at 0, so until a direction has fired its stored
	/// frame stays 0.
	/// </summary>
	private ulong _framePos;

	private ulong _frameNeg;
}
