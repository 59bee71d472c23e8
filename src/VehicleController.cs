/*
 * A control block that lets a vehicle be steered with either water or air key bindings. The mode
 * is switched by the Q interaction or by the w component of the first parameter vector. Each input
 * pass stores a yaw value from the current mode's handler. A carried wheel model reads that value
 * every step to turn one way or the other, and LateClear zeroes it so the wheel stops when no
 * input arrives.
 */
using SeltaVel.Common.Controls;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class VehicleController : ConstructableController
{
	public static ILocFile _locFile = Loc.GetFile("Control_VehicleController");

	private float _yaw = 0;

	public override void BlockStart ()
	{
		base.BlockStart ();
		// The wheel is carried object 0 at full detail, raised one unit above the block, and its
		// callback runs UpdateShowWheel each step.
		ICarriedObjectReference wheel = CarryThisWithUs (0, LevelOfDetail.FULL);
		wheel.Callback = UpdateShowWheel;
		wheel.SetLocalPosition (new UnityEngine.Vector3 (0, 1f, 0));
	}

	public override void SetParameters1 (UnityEngine.Vector4 parameters)
	{
		// A w of 1 or 2 both select water mode and 3 selects air; any other value leaves the mode
		// unchanged.
		if (parameters.w == 1)
		{
			ChangeToMode (enumConstructableControllerModes.waterSimple);
		}
		else if (parameters.w == 2)
		{
			ChangeToMode (enumConstructableControllerModes.waterSimple);
		}
		else if (parameters.w == 3)
		{
			ChangeToMode (enumConstructableControllerModes.air);
		}
	}

	public override bool InterpretTheseInputs (KeySet k)
	{
		if (Data.Type.Us == enumConstructableControllerModes.air)
			_yaw = AirStuff (k);
		else if (Data.Type.Us == enumConstructableControllerModes.waterSimple)
			_yaw = WaterSimpleStuff (k);

		// The return reports whether the key set registered any action, whichever mode handled it.
		return k.SomethingDone;
	}

	protected override void LateClear()
	{
		_yaw = 0; 
	}

	protected virtual void UpdateShowWheel (ICarriedObjectReference wheel, ITimeStep dt)
	{
		// Only the sign of _yaw matters: positive turns the wheel negatively about local forward
		// and negative turns it the other way, each by ten times the step's DeltaTime, while zero
		// leaves it still.
		if (_yaw > 0)
			wheel.RotateAroundLocalAxis (UnityEngine.Vector3.forward, -dt.DeltaTime * 10);

		if (_yaw < 0)
			wheel.RotateAroundLocalAxis (UnityEngine.Vector3.forward, dt.DeltaTime * 10);
	}

	public override void Secondary (UnityEngine.Transform T)
	{
		// Q toggles: water mode goes to air, and any other mode goes to water.
		if ((enumConstructableControllerModes)Data.Type == enumConstructableControllerModes.waterSimple)
			ChangeToMode (enumConstructableControllerModes.air);
		else
			ChangeToMode (enumConstructableControllerModes.waterSimple);
	}

	protected override void AppendToolTip (ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName",  "Vehicle controller", true), _locFile.Get("SpecialDescription", "Allows you to control your vehicle with either water key bindings or air key bindings (if your avatar is close enough!).", true));

		if (Data.Type.Us == enumConstructableControllerModes.air)
			tip.SetSpecial_Interaction(_locFile.Get("Tip_AirControls", "Press <<Q>> to change from air controls to water controls", true));

		else if (Data.Type.Us == enumConstructableControllerModes.waterSimple)
			tip.SetSpecial_Interaction(_locFile.Get("Tip_WaterControls", "Press <<Q>> to change from water controls to air controls", true));
	}

	public override BlockTechInfo GetTechInfo ()
	{
		BlockTechInfo i = new BlockTechInfo ();
		i.AddStatement(_locFile.Get("TechInfo_ChangeMode","Interact (<<Q>>) to change mode.", true));
		i.AddStatement(_locFile.Get("TechInfo_WaterModeAirMode","'Water mode' and 'Air mode' are available", true));
		i.AddStatement(_locFile.Get("TechInfo_ModesControl", "Both modes control the same things. The key bindings are more suited to ships and planes respectively.", true));
		i.AddStatement(_locFile.Get("TechInfo_ArrowKeys", "The arrow keys always control hover and strafe requests", true));
		return i;
	}
}
