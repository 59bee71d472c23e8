/*
 * Steers a vessel. A signed request from -1 to 1 is smoothed into a deflection, which rotates a
 * carried rudder model by up to 45 degrees. Near or under the water, the same deflection also
 * drives a sideways force. RunControl queues requests on the responder, and AssessResponse turns
 * the resulting value into a Left or Right target before RunRudder advances the smoothing and
 * applies the force. CheckPlacement refreshes placementForceMod on the construct's half-per-second
 * schedule, and that value scales both the force and the tooltip. BlockStart must run first,
 * because it creates the carried object and attaches its callback.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Common.Controls.Thrusters;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Forces;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Widgets.Lerping;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class Rudder : BlockWithControlAndGovernedVariable, IRudder, IControlSurface, IPowerScale
{
	public static ILocFile _locFile = Loc.GetFile("ControlSurface_Rudder");

	/// <summary>
	/// Starts at 0, so until the first CheckPlacement the applied force is zero.
	/// </summary>
	private float placementForceMod;

	private ICarriedObjectReference _rudder;

	/// <summary>
	/// Multiplies construct mass in the force and is also reported in the tech info.
	/// </summary>
	private float thrustPerKilo = 1f;

	/// <summary>
	/// Holds the smoothed deflection: positive for left, negative for right, within -1 to 1 because
	/// the targets are clamped. Both the model callback and RunRudder read it.
	/// </summary>
	private readonly ILerpController _lerpController = new LinearLerpController(1f);

	public override void BlockStart()
	{
		base.BlockStart();
		// Carried object 0 at low detail is the visible rudder part rotated by
		// RudderPositionCallback.
		_rudder = CarryThisWithUs(0, LevelOfDetail.Low);
		_rudder.Callback = RudderPositionCallback;
		((RespondingModule)Responder).YawScale.AlterDefault(-1f);
		((AdvRespondingModule)Responder).YawResponseType.AlterDefault(ResponseType.ExacltyFollow);
	}

	private void RudderPositionCallback(ICarriedObjectReference obj, ITimeStep dt)
	{
		// A deflection of 0.5 gives 22.5 degrees about local Y, and -1 gives -45.
		float y = _lerpController.Current * 45f;
		obj.SetLocalRotation(Quaternion.Euler(0f, y, 0f));
	}

	protected override void AssessResponse(ISectorTimeStep dt, float f)
	{
		// For example, f = -0.3 becomes Right(0.3), which aims for -0.3. An f of exactly zero
		// re-centres the rudder.
		if (f > 0f)
		{
			Left(f);
		}
		else if (f < 0f)
		{
			Right(0f - f);
		}
		else
		{
			_lerpController.AimFor(0f);
		}
		// Runs even at zero input, so the smoothing keeps easing back to centre.
		RunRudder(dt);
	}

	public void CheckPlacement(ITimeStep dt)
	{
		// The 8 matches the eight blocks of free space named in the tech info. A result below 1
		// also adds the scaled-output tooltip line.
		placementForceMod = PropulsionModuleHelpers.CheckPlacement(this, 8f, PropulsionBlockType.Rudders);
	}

	protected override void RunControl(StimulusDirection direction)
	{
		// Forwards queues +1 and Backwards queues -1. Any other direction queues nothing.
		if (direction == StimulusDirection.Forwards)
		{
			((AdvRespondingModule)Responder).InstantRequest.AddRequest(1f, PropulsionRequestType.Control);
		}
		else if (direction == StimulusDirection.Backwards)
		{
			((AdvRespondingModule)Responder).InstantRequest.AddRequest(-1f, PropulsionRequestType.Control);
		}
	}

	public void Left(float fraction)
	{
		// Clamps the target, so Left(1.5) aims for 1.
		fraction = Mathf.Clamp01(fraction);
		_lerpController.AimFor(fraction);
	}

	private Vector3 GetDirectionOfForce(Vector3 trueDirection)
	{
		Quaternion to = Quaternion.LookRotation(trueDirection, Vector3.up);
		Quaternion levelled = Angles.RemoveRollAndPitch(to);
		// Half-way between the true orientation and its levelled copy, so the force keeps half of
		// any roll or pitch.
		return Quaternion.Slerp(to, levelled, 0.5f) * Vector3.forward;
	}

	public void Right(float fraction)
	{
		fraction = Mathf.Clamp01(fraction);
		_lerpController.AimFor(0f - fraction);
	}

	public override bool BlocksPropulsion(Block B)
	{
		// Reports a block as blocked when its forward axis lies along this rudder's side axis, the
		// axis the force pushes on.
		return Vector3i.Collinear(B.LocalForward, LocalRight);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.None, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Boat Rudder"), _locFile.Get("SpecialDescription", "Provides a turning force relative to vehicle mass while underwater")));
		// Also true before the first placement check, while the value is still 0.
		if (placementForceMod < 1f)
		{
			tip.Add(new ProTipSegment_TextAdjustable(500, string.Format(_locFile.Format("Tip_OutputScaled", "Due to placement of the block the force output is scaled by {0}", placementForceMod))));
		}
	}

	private void RunRudder(ISectorTimeStep dt)
	{
		// Updated before reading so the force uses this step's deflection.
		_lerpController.Update(dt.DeltaTime);
		float deflection = _lerpController.Current;
		// A near-centred rudder applies no force.
		if (Mathf.Abs(deflection) <= 0.0001f)
		{
			return;
		}
		float waterLevel = GetConstructableOrSubConstructable().WaterLevelRestricted.WaterLevelFinder.GetWaterLevel(LocalPosition);
		Vector3 pushDirection = base.GameWorldRight * Mathf.Sign(deflection);
		// Force applies only while the block is less than 1 above the local water level.
		if (AltitudeAboveMeanSeaLevel < waterLevel + 1f)
		{
			float massThrust = (float)MainConstruct.PartPhysicsRestricted.TotalMassInterface.TotalMass.UnitySimulationMass * thrustPerKilo;
			float forwardSpeed = MainConstruct.PartPhysicsRestricted.iVelocities.VelocityInParticularDirection(GameWorldForwards);
			// Sideways speed is measured along the push direction when moving forward, and against
			// it otherwise.
			float sidewaysSpeed = ((!(forwardSpeed > 0f)) ? MainConstruct.PartPhysicsRestricted.iVelocities.VelocityInParticularDirection(-pushDirection) : MainConstruct.PartPhysicsRestricted.iVelocities.VelocityInParticularDirection(pushDirection));
			// Never below 1. With sidewaysSpeed 3 the divisor is 6, so a forward speed of 12
			// becomes 2.
			float sidewaysDivisor = Mathf.Abs(Mathf.Max(1f, sidewaysSpeed * 2f));
			forwardSpeed /= sidewaysDivisor;
			// Example: mass 1000, thrustPerKilo 1, adjusted speed 2, deflection 0.5 and modifier 1
			// give 1000. Reversing makes the speed negative and flips the push.
			MainConstruct.PlatformPhysicsRestricted.RequestForce(ForcePools.Global.Acquire().Initialise(GetDirectionOfForce(pushDirection) * forwardSpeed * massThrust * Mathf.Abs(deflection) * placementForceMod, GameWorldPosition, enumForceType.Continuous));
		}
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			// Placement checks run only while the block belongs to a construct, and they are
			// removed once it is lost.
			MainConstruct.SchedulerRestricted.RegisterForHalfPerSecond(CheckPlacement);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.SchedulerRestricted.UnregisterForHalfPerSecond(CheckPlacement);
		}
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_ThrustPerMass", "Thust per mass"), thrustPerKilo).AddStatement(_locFile.Get("TechInfo_OptimalEmptySpace", "Optimal empty space behind the rudder is 8 block")).AddStatement(_locFile.Get("TechInfo_CanBeUpsideDown", "You can place the rudder upside down at the front of the vehicle to turn from the front- if you want"));
	}

	public override void Secondary(Transform T)
	{
		ResponderUi responderUi = new ResponderUi(this, MainConstruct.SettingsRestricted, _locFile.Get("WindowTitle", "Rudder Editor"));
		responderUi.RespondingModule.Add(new NamedItem<IRespondingModule>(Responder, _locFile.Get("Section_RudderResponse", "Rudder Response")));
		responderUi.ControlModule.Add(new NamedItem<AdvStimuliiModule>(Control, _locFile.Get("Section_RudderAdvOptions", "Rudder Adv. Controller Options")));
		responderUi.AddExtraBuilder(delegate(ConsoleWindow window)
		{
			// Adds a slider section bounded from -1 to 1 that reads and edits the responder's
			// governed resting value and shows it beside the live control value.
			window.AllScreens[0].CreateHeader(_locFile.Get("Section_Rudder", "Rudder"), new ToolTip(_locFile.Get("Section_Rudder_Tip", "Adjust the rudder angle from -1 (left turn) to 1 (right turn).")), InsertPosition.PrevoiusSegment);
			ScreenSegmentTable screenSegmentTable = window.AllScreens[0].CreateTableSegment(1, 1);
			screenSegmentTable.SqueezeTable = false;
			screenSegmentTable.AddInterpretter(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>(-1f), M.m<AdvRespondingModuleVariableGoverner>(1f), M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => I.GovernedValue), M.m<AdvRespondingModuleVariableGoverner>(0.05f), M.m<AdvRespondingModuleVariableGoverner>(0f), Responder, M.m<AdvRespondingModuleVariableGoverner>((AdvRespondingModuleVariableGoverner I) => _locFile.Format("Option_RestingCurrent", "Resting <<rudder>> {0}, current <<rudder>> {1}", Rounding.R3(I.GovernedValue), Rounding.R3(I.ControlValueNow))), delegate(AdvRespondingModuleVariableGoverner I, float f)
			{
				// Writes the chosen value into the governed value's Us field.
				I.GovernedValue.Us = f;
			}, (AdvRespondingModuleVariableGoverner I, float f) => _locFile.Format("Option_RestingCurrent_Change", "Set rudder from {0} to {1}", I.GovernedValue, f), M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingCurrent_Tip", "Set the rudder (-1 = left turn) (1 = right turn)"))), "rudder"));
		});
		// Opened only after every section and the extra builder are registered.
		responderUi.ActivateGui();
	}
}
