/*
 * A drive wheel that can also steer. Turn stimuli reach TurnControl, which forwards them to
 * TurnResponse at strength 1 for plain directions or at the given value for drive-turn input.
 * TurnResponse passes its output to AssessTurningResponse, which writes it to the wheel
 * controller's steer angle. The response limits follow the MaxSteeringAngle setting symmetrically.
 * Newly placed wheels get default friction and a yaw-scale sign from their vehicle position, and
 * StateChanged registers the wheel and its turn modules with the construct.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Ui.Tips;
using System;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class TurnWheel : DriveWheel
{
	public override string Name => "Turn wheel";

	public float SteeringSpeed => PropulsionConstants.BaseWheelSteeringSpeed * Size.SteeringMultiplier;

	public override bool IsTurning => true;

	public TurnWheelSet TheTurnWheelData { get; set; } = new TurnWheelSet(2u);

	public AdvRespondingModuleVariableGoverner TurnResponse { get; set; } = new AdvRespondingModuleVariableGoverner(3u);

	public AdvStimuliiModule TurnControl { get; set; } = new AdvStimuliiModule(4u);

	protected float MaxSteeringAnglePossible = PropulsionConstants.WheelMaxTurnAngle;

	public static ILocFile _locFile = Loc.GetFile("Wheels_TurnWheel");

	/// <summary>
	/// 0 means untouched, 1 means newly placed and awaiting defaults, and -1 means done or loaded.
	/// AfterLoad sets -1 before base runs, so loaded wheels never get the first-placement defaults.
	/// </summary>
	private int _needsFirstPlacementInitalisation = 0;

	public override void ItemSet()
	{
		base.ItemSet();
		TurnControl.Configure(this, RunControlTurn, RunControlFromDriveTurn);
	}

	private void RunControlFromDriveTurn(StimulusDirection dir, float f)
	{
		TurnResponse.RunOnStimuls(dir, f);
	}

	private void RunControlTurn(StimulusDirection dir)
	{
		TurnResponse.RunOnStimuls(dir, 1f);
	}

	public override void BlockStart()
	{
		base.BlockStart();
		// The max-angle change action is attached with callNow false, so the bounds configured
		// here hold until that setting changes.
		TurnResponse.ConfigureAdvanced(this, AssessTurningResponse, 0f, -45f, 45f, 20f);
		WheelVisual.SetName("Turn Wheel");
		TheTurnWheelData.MaxSteeringAngle.SetChangeAction(ChangeMaxSteerAngle, callNow: false);
	}

	private void ChangeMaxSteerAngle(float newSteerAngle, float oldSteerAngle, ChangeFunctionCallType type)
	{
		// Keeps the limits symmetric: a setting of 30 gives Min -30 and Max 30.
		TurnResponse.Max = newSteerAngle;
		TurnResponse.Min = 0f - newSteerAngle;
	}

	private void AssessTurningResponse(ISectorTimeStep dt, float f)
	{
		Controller.steerAngle = f;
	}

	public override void FinalOptionalInitialisationStage()
	{
		base.FinalOptionalInitialisationStage();
		Controller.gameObject.name = "Turn Wheel Controller";
		Controller.forwardFriction.slipCoefficient = 0.1f;
		// Runs only once, because the flag moves from 1 to -1. A vehicle position of -1 gets yaw
		// scale -1 and any other position gets 1, which flips the sign of the yaw response.
		if (_needsFirstPlacementInitalisation == 1)
		{
			_needsFirstPlacementInitalisation = -1;
			TheWheelData.ForwardFriction.Us = 2f;
			if (-1 == (int)Controller.vehiclePosition)
			{
				TurnResponse.YawScale.Us = -1f;
			}
			else
			{
				TurnResponse.YawScale.Us = 1f;
			}
		}
	}

	protected override void AfterLoad(Version blockVersion = null)
	{
		_needsFirstPlacementInitalisation = -1;
		base.AfterLoad(blockVersion);
	}

	public override void InitialiseAfterFirstPlaced(bool isPlacedAsPrefab)
	{
		base.InitialiseAfterFirstPlaced(isPlacedAsPrefab);
		if (_needsFirstPlacementInitalisation == 0)
		{
			_needsFirstPlacementInitalisation = 1;
		}
	}

	public virtual void UpdateMaxAnglePossible()
	{
		MaxSteeringAnglePossible = 45f;
	}

	/// <summary>
	/// Always false, so this wheel applies no collision damage.
	/// </summary>
	public override bool ShallIApplyCollisionDamage()
	{
		return false;
	}

	protected override NamedItem<AdvStimuliiModule> GetExtraControlModule()
	{
		return new NamedItem<AdvStimuliiModule>(TurnControl, _locFile.Get("Section_TurnAdv", "Turn Control", true));
	}

	protected override NamedItem<IRespondingModule> GetExtraRespondingModule()
	{
		return new NamedItem<IRespondingModule>(TurnResponse, _locFile.Get("Section_TurnResponse", "Turn Response", true));
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		int width = 500;
		tip.Add(Position.Left, new ProTipSegment_Text(width, _locFile.Format("Tip_SteeringSpeed", "Steering speed: <<{0}°/s>>", Rounding.R1(SteeringSpeed))));
		tip.Add(Position.Left, new ProTipSegment_Text(width, _locFile.Format("Tip_MaxTurnAngle", "Maximum angle allowed: <<{0}°>>", Rounding.R1(TurnResponse.Max))));
	}

	protected override void SetTitle(ProTip tip)
	{
		tip.SetSpecial(UniqueTipType.Unique, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Turning Wheel", true), _locFile.Get("SpecialDescription", "This wheel not only provides force but can also be turned.", true)));
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		// Runs on every state change and passes the change through, not only in the two branches
		// below.
		MainConstruct?.ControlsRestricted?.AddRemove(change, TurnResponse);
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.iBlockTypeStorage.TurnWheelStore.Add(this);
			MainConstruct.AdvStimuliiRestricted.AddControllableBlock(TurnControl);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.iBlockTypeStorage.TurnWheelStore.Remove(this);
			MainConstruct.AdvStimuliiRestricted.RemoveControllableBlock(TurnControl);
		}
	}
}
