/*
 * Turns battery energy on the construct into power, with a player-set output fraction held in the
 * responder's governed value. BlockStart builds a PowerCreator whose delegates point at Estimate,
 * which sizes the maximum output from the connected battery charge, and at Create, which takes the
 * matching energy from the force. StateChanged adds or removes that creator, the node-set sender
 * and the type-store entry as the block joins or leaves the construct. The same governed value is
 * changed by left and right control stimuli, by SetParameters1 and by the console slider, and it
 * drives the spinning mesh, the tooltips and the displays.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Localisation;


public class ElectricEngine : BlockWithControlAndGovernedVariable, IGoverningBlock<ElectricEngineNode>, IGoverningBlock, IBlock, IAlive, IFlagState, IBlockWithNode<ElectricEngineNode>
{
	/// <summary>
	/// PowerOutput is the output fraction stored in the governed value, not an amount of power;
	/// reading casts the governor to float and writing goes through its Us setter, the same path
	/// the control and UI use.
	/// </summary>
	public float PowerOutput
	{
		get
		{
			return (float)this.Responder.GovernedValue;
		}
		set
		{
			this.Responder.GovernedValue.Us = value;
		}
	}

	public ElectricEngineNode Node { get; set; }

	/// <summary>
	/// Exposes the typed node through the general INode interface; it is null until a node is
	/// assigned.
	/// </summary>
	public INode NodeInterface
	{
		get
		{
			return this.Node;
		}
	}

	public override void BlockStart()
	{
		base.BlockStart();
		// Lowers the default of this creator's priority by 50; PowerCreator reads and writes
		// priority through PriorityData.Get and Set, so both always see one value.
		this.PriorityData.Priority.AlterDefault(-50);
		// Hooks AssessResponse in as the responder's callback; the four numbers are passed through
		// as given.
		this.Responder.ConfigureAdvanced(this, new Action<ISectorTimeStep, float>(this.AssessResponse), 1f, 0f, 1f, 0.5f);
		// Registers this block's object for carried updates at the given level of detail;
		// SpinTheMesh is attached as its update callback.
		ICarriedObjectReference icarriedObjectReference = this.CarryThisWithUs(0, (LevelOfDetail)1);
		icarriedObjectReference.Callback = new CarriedObjectReference.DCarriedObjectUpdateCallback(this.SpinTheMesh);
		// _engine must exist before StateChanged adds it to the construct's creators and before
		// SpinTheMesh reads it, so BlockStart has to run first.
		this._engine = new PowerCreator(this, PowerCreatorType.Electric, new Func<int>(this.PriorityData.Get), new Action<int>(this.PriorityData.Set))
		{
			fnEstimateMaximumPowerOutput = new Action<IPowerCreator>(this.Estimate),
			fnCreatePower = new Action(this.Create)
		};
	}

	protected override void RunControl(StimulusDirection stimDirection)
	{
		// Each left or right stimulus moves the fraction by 0.01 scaled by the game's time scale,
		// so at time scale 2 one right stimulus raises 0.5 to 0.52; other directions change
		// nothing.
		if (stimDirection == StimulusDirection.Left)
		{
			this.Responder.GovernedValue.Us = (float)this.Responder.GovernedValue - 0.01f * GameTimer.Instance.TimeScaleCache;
			return;
		}
		if (stimDirection == StimulusDirection.Right)
		{
			this.Responder.GovernedValue.Us = (float)this.Responder.GovernedValue + 0.01f * GameTimer.Instance.TimeScaleCache;
		}
	}

	protected override void AssessResponse(ISectorTimeStep dt, float f)
	{
	}

	private void SpinTheMesh(ICarriedObjectReference meshWeSpinToShowUsage, ITimeStep dt)
	{
		// Spin follows the share of maximum power being made: at a full share and a delta time of
		// 0.02 the mesh turns 0.8 about its local forward axis per update, and it stands still
		// when no power is made.
		meshWeSpinToShowUsage.RotateAroundLocalAxis(Vector3.forward, this._engine.PowerToCreateAsAFractionOfPotentialMaximumPower * ((ITimer)dt).DeltaTime * 40f);
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(ElectricEngine._locFile.Get("TechInfo_ElectricEnginesRunning", "Electric engines running at maximum output will turn one unit of energy into one unit of power supplied for one second.", true));
	}

	public override void SetParameters1(Vector4 parameters)
	{
		// Only the w component is used, as the output fraction; x, y and z are ignored.
		this.Responder.GovernedValue.Us = parameters.w;
	}

	public override void CheckStatus(IStatusUpdate updater)
	{
		base.CheckStatus(updater);
		// A missing node skips the check; a battery charge under 0.01 flags the block with an
		// error on each status pass.
		if (this.Node != null && this.Node.BatteryQuantity < 0.01f)
		{
			updater.FlagError(this, ElectricEngine._locFile.Get("Error_NoBatteryPower", "No battery power", true));
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			// These three registrations are mirrored in the removal branch below; the return keeps
			// one change from both adding and removing.
			this.MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<ElectricEngineNodeSet>().AddSender(this);
			this.MainConstruct.iBlockTypeStorage.ElectricEngineStore.Add(this);
			this.MainConstruct.PowerUsageCreationAndFuelRestricted.Creators.Add(this._engine);
			return;
		}
		if (change.IsLostToConstructOrConstructLost)
		{
			this.MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<ElectricEngineNodeSet>().RemoveSender(this);
			this.MainConstruct.iBlockTypeStorage.ElectricEngineStore.Remove(this);
			this.MainConstruct.PowerUsageCreationAndFuelRestricted.Creators.Remove(this._engine);
		}
	}

	public void Estimate(IPowerCreator engine)
	{
		// Maximum power grows linearly with connected battery charge and the output fraction: a
		// charge of 10000 at fraction 0.5 gives 10000 × 0.5 × 0.00015 = 0.75 times
		// EnergyToPowerConversion. Node is read here without a null check.
		engine.PotentialMaximumPower = this.Node.BatteryQuantity * (float)this.Responder.GovernedValue * GameConstants.EnergyToPowerConversion * ElectricEngine._accessibleFraction;
	}

	public void Create()
	{
		// Energy drawn is the power being made divided by the conversion constant, times the time
		// scale; making 2 × EnergyToPowerConversion power at time scale 1 takes 2 energy per call.
		this.MainConstruct.GetForce().Energy.Take(GameTimer.Instance.TimeScaleCache * this._engine.PowerToCreate / GameConstants.EnergyToPowerConversion);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(ElectricEngine._locFile.Get("SpecialName", "Electric Engine", true), ElectricEngine._locFile.Get("SpecialDescription", "Electric engines create power from energy stored in batteries. One unit of energy creates one unit of power for one second.", true));
		tip.SetSpecial_Interaction(ElectricEngine._locFile.Get("Tip_PressQToAdjust", "Press <<Q>> to adjust the power output", true));
		// The bars below read Node, so without a node only the name and interaction text are
		// shown.
		if (this.Node == null)
		{
			return;
		}
		int width = 500;
		// The bar fill is power made over maximum power; the label rounds both to whole numbers.
		tip.Add(Position.Main, new ProTipSegment_BarWithTextOnIt(width, ElectricEngine._locFile.Format("Tip_CurrentPowerOutput", "Power generated: {0}/{1}", new object[]
		{
			Rounding.R0(this._engine.PowerToCreate),
			Rounding.R0(this._engine.PotentialMaximumPower)
		}), this._engine.PowerToCreate / this._engine.PotentialMaximumPower, true));
		tip.Add(Position.Main, new ProTipSegment_BarWithTextOnIt(width, ElectricEngine._locFile.Format("Tip_BatteriesContain", "Battery charge: {0}/{1}", new object[]
		{
			Rounding.R0(this.Node.BatteryQuantity),
			Rounding.R0(this.Node.BatteryCapacityToUse)
		}), this.Node.BatteryQuantity / this.Node.BatteryCapacityToUse, true));
		// The limit line appears only when the fraction is not exactly 1; a fraction of 0.5 is
		// shown as 50%.
		if ((float)this.Responder.GovernedValue != 1f)
		{
			tip.Add(Position.Main, new ProTipSegment_Text(width, ElectricEngine._locFile.Format("Tip_OutputLimit", "Output limit: <<{0}%>>", new object[]
			{
				Rounding.R0((float)this.Responder.GovernedValue * 100f)
			})));
		}
	}

	public override void Secondary(Transform T)
	{
		// The window combines the responder module, the advanced control module and the extra rows
		// built by the delegate below.
		ResponderUi responderUi = new ResponderUi(this, this.MainConstruct.SettingsRestricted, ElectricEngine._locFile.Get("Window_ElectricEngineControl", "Electric Engine Control", true), null);
		responderUi.RespondingModule.Add(new NamedItem<IRespondingModule>(this.Responder, ElectricEngine._locFile.Get("Section_PowerOutputResponse", "Power Output Response", true)));
		responderUi.ControlModule.Add(new NamedItem<AdvStimuliiModule>(this.Control, ElectricEngine._locFile.Get("Section_ElectricEngineAdv", "Electric Engine Adv. Controller Options", true)));
		responderUi.AddExtraBuilder(delegate(ConsoleWindow window)
		{
			window.AllScreens[0].CreateHeader(ElectricEngine._locFile.Get("Section_ElectricEngineOutput", "Electric engine output", true), new ToolTip(ElectricEngine._locFile.Get("Section_ElectricEngineOutput_Tip", "Adjust the power output from 0 to 1", true), 200f), InsertPosition.BetweenHeaderAndOther);
			// The extra rows go into a new single-column table on the first screen, placed just
			// under its header.
			ScreenSegmentTable screenSegmentTable = window.AllScreens[0].CreateTableSegment(1, 10);
			screenSegmentTable.SqueezeTable = false;
			// Slider bounds come from the governor's _min and _max in steps of 0.01, and writes go
			// straight into GovernedValue; the label shows both the resting value and the current
			// control value to three places.
			screenSegmentTable.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I._min), M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I._max), M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => (float)I.GovernedValue), M.m<AdvRespondingModuleVariableGoverner>(0.01f), M.m<AdvRespondingModuleVariableGoverner>(0f), this.Responder, M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => ElectricEngine._locFile.Format("Option_RestingOutput", "Resting <<output>> {0}, current <<output>> {1}", new object[]
			{
				Rounding.R3((float)I.GovernedValue),
				Rounding.R3(I.ControlValueNow)
			})), (AdvRespondingModuleVariableGoverner I, float f) => I.GovernedValue.Us = f, (AdvRespondingModuleVariableGoverner I, float f) => ElectricEngine._locFile.Format("Option_RestingOutput_Change", "Set output from {0} to {1}", new object[]
			{
				I.GovernedValue,
				f
			}), M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(ElectricEngine._locFile.Get("Option_RestingOutput_Tip", "Set the output (0 = off, 1 == full on)", true), 200f)), new string[]
			{
				"output"
			}));
			screenSegmentTable.AddInterpretter(new SubjectiveDisplay<ElectricEngine>(this, M.m<ElectricEngine>((ElectricEngine I) => ElectricEngine._locFile.Format("Display_TotalBatteryEnergy", "Total battery energy accessible in this engine: {0} of {1}", new object[]
			{
				Rounding.R0(I.Node.BatteryQuantity),
				I.Node.BatteryCapacityToUse
			})), M.m<ElectricEngine>(new ToolTip(ElectricEngine._locFile.Get("Display_TotalBatteryEnergy_Tip", "This is the amount of energy that is directly connected to this engine. An electric engine has a power output that is proportional to the connected energy level. Note that batteries can be placed anywhere in the ship but only those connected to the engine will govern its maximum power output level.", true), 200f))));
			// Repeats Estimate's formula, so the window shows the same maximum that the creator
			// reports, rounded to one place.
			screenSegmentTable.AddInterpretter(new SubjectiveDisplay<ElectricEngine>(this, M.m<ElectricEngine>((ElectricEngine I) => ElectricEngine._locFile.Format("Display_MaximumPowerOutput", "Maximum power output: {0}", new object[]
			{
				Rounding.R1(I.Node.BatteryQuantity * (float)I.Responder.GovernedValue * ElectricEngine._accessibleFraction * GameConstants.EnergyToPowerConversion)
			})), M.m<ElectricEngine>(new ToolTip(ElectricEngine._locFile.Get("Display_MaximumPowerOutput_Tip", "This is the maximum amount of power this electric engine can create", true), 200f))));
			// The priority slider edits the same PriorityData object that PowerCreator reads and
			// writes.
			screenSegmentTable.AddInterpretter(Quick.SliderInt<PowerCreatorData>(this.PriorityData, (PowerCreatorData x) => "Priority", null));
		});
		responderUi.ActivateGui(GuiActivateType.Flush);
	}

	/// <summary>
	/// Created with prototype id 1U.
	/// </summary>
	public PowerCreatorData PriorityData { get; set; } = new PowerCreatorData(1U);

	static ElectricEngine()
	{
		// Share of battery charge that becomes maximum power per unit of output fraction, used by
		// Estimate and the console display.
		ElectricEngine._accessibleFraction = 0.00015f;
		ElectricEngine._locFile = Loc.GetFile("Resources_ElectricEngine");
	}

	public static ILocFile _locFile;

	public static float _accessibleFraction;

	/// <summary>
	/// Assigned in BlockStart and null before it runs.
	/// </summary>
	public IPowerCreator _engine;
}
