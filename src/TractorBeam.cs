/*
 * Pulls a chosen same-team vehicle to a hold position in front of this block and keeps it there.
 * The player picks a target from a list built by GetConstructableList. The choice is stored in
 * Data.Target, whose change action tells the old and new targets' docking state which beam holds
 * them. While the block is available to its construct, FixedRemoveBounding runs every fixed step
 * and calls RunTractorBeam when the beam is on and this construct is not itself held.
 * RunTractorBeam sets the target's velocity toward a waypoint and turns the target toward the hold
 * orientation.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Common.Colliders;
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Localisation;
using SeltaVel.Profiling;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Assets.Scripts;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Core.Id;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class TractorBeam : Block
{
	public TractorBeamData Data { get; set; } = new TractorBeamData(1u);

	/// <summary>
	/// Rebuilt by GetConstructableList; SetC(int) and ConstructableListToNameArray both rely on its
	/// current order.
	/// </summary>
	public List<MainConstruct> Cs = new List<MainConstruct>();

	public MainConstruct Ctempselected;

	public static ILocFile _locFile = Loc.GetFile("Misc_TractorBeam");

	private Tractor_Beam _beamEffect;

	public override void BlockStart()
	{
		base.BlockStart();
		CoroutineLaunch.Invoke(LoadUp, 0.1f);
		if (SeltaVel.Core.Constants.Get.IsInGame)
		{
			CreateBeamEffect();
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Tractor beam", true), _locFile.Get("SpecialDescription", "Allows you to dock other friendly vehicles to this vehicle via a tractor beam", true));
		tip.SetSpecial_Interaction(_locFile.Get("Return_PressQToInteract", "Press <<Q>> to interact with the tractor beam docking station", true));
	}

	public override void Secondary(Transform T)
	{
		new TractorBeamUi(this).ActivateGui();
	}

	public override void SetParameters1(Vector4 v)
	{
		Data.HoldDistance.Us = v.y;
		Data.HoldAzimuth.Us = v.z;
		Data.HoldElevation.Us = v.w;
	}

	public void LoadUp()
	{
		// A target id of -1 means no target. A stored id is first mapped through IdConverter. When
		// the construct was not spawned with MaintainState, the target is cleared if no force in
		// this fleet has that id; with MaintainState it is kept without that check.
		if (!Data.Target.IsMinusOne && MainConstruct != null)
		{
			Data.Target.Us = IdConverter.GetLatestNewId(Data.Target.Us);
			if (MainConstruct.SpawnInstructions.HasFlag(SpawnInstructions.MaintainState))
			{
			}
			else if (!MainConstruct.GetFleet().forces.Any((Force t) => t.Id.Id == Data.Target.Us))
			{
				Data.Target.WipeForce();
			}
		}
		// On each change, the previous target, if there was one and it differs, is told it is no
		// longer held, and the new target is told it is held. callNow registers the current target
		// at once, and the null-conditional chain skips forces or constructs that are not found.
		Data.Target.SetChangeAction(delegate(int id, int oldId, ChangeFunctionCallType type)
		{
			if (oldId != -1 && oldId != id)
			{
				ForceManager.Instance.GetForceByID(new ObjectId(oldId))?.C?.DockingRestricted.NoLongerTractorBeamTarget(this);
			}
			if (id != -1)
			{
				ForceManager.Instance.GetForceByID(new ObjectId(id))?.C?.DockingRestricted.SetAsTractorBeamTarget(this);
			}
		}, callNow: true);
	}

	public override void SetParameters2(Vector4 v)
	{
		Data.SafeDistance.Us = v.x;
		Data.ApproachAzimuthAngle.Us = v.y;
		Data.ApproachElevationAngle.Us = v.z;
		// Mode is on only when w rounds to exactly 1: 0.7 rounds to 1 and turns it on, while 0 or
		// 2 turn it off.
		Data.Mode.Us = Rounding.FloatToInt(v.w) == 1;
	}

	/// <summary>
	/// True while a switched-on beam targets this block's own construct; SetC and
	/// FixedRemoveBounding use this so that a held vehicle cannot hold another.
	/// </summary>
	public bool AmIBeingTractoredAndNeedToDisable()
	{
		if (MainConstruct.DockingRestricted.TractorBeamTargettingUs != null && MainConstruct.DockingRestricted.TractorBeamTargettingUs.IsOn())
		{
			return true;
		}
		return false;
	}

	public void SetOff()
	{
		Data.Mode.Us = false;
	}

	public void SetOn()
	{
		Data.Mode.Us = true;
	}

	public void SetOnOff(bool onOff)
	{
		if (onOff)
		{
			SetOn();
		}
		else
		{
			SetOff();
		}
	}

	public void Toggle()
	{
		if (Data.Mode.Us)
		{
			SetOff();
		}
		else
		{
			SetOn();
		}
	}

	/// <summary>
	/// Clears and refills Cs with every other vehicle on the same team; the return value is the
	/// shared field itself.
	/// </summary>
	public List<MainConstruct> GetConstructableList()
	{
		Cs.Clear();
		int i = 0;
		int count = StaticConstructablesManager.constructables.Count;
		for (i = 0; i < count; i++)
		{
			MainConstruct mainConstruct = StaticConstructablesManager.constructables[i];
			if (mainConstruct != MainConstruct && mainConstruct.GetConstructableType() == enumConstructableTypes.vehicle && mainConstruct.GetTeam() == MainConstruct.GetTeam())
			{
				Cs.Add(mainConstruct);
			}
		}
		return Cs;
	}

	public void SetC(int index)
	{
		SetC(Cs[index]);
	}

	/// <summary>
	/// If this construct is being held, a popup is shown and both the target and the mode are
	/// cleared instead of setting the new target.
	/// </summary>
	public void SetC(IMainConstructBlock newTarget)
	{
		if (AmIBeingTractoredAndNeedToDisable())
		{
			GuiPopUp.Instance.Add(new PopupInfo(_locFile.Get("Popup_TractorBeamError", "Tractor Beam Error", true), _locFile.Get("Popup_TractorBeamError_Tip", "A vehicle that is the target of a tractor beam cannot dock other vehicles.", true)));
			RemoveC();
		}
		else
		{
			Data.Target.Construct = (MainConstruct)newTarget;
		}
	}

	public void RemoveC()
	{
		Data.Target.WipeForce();
		Data.Mode.Us = false;
	}

	public bool AmIBeingTractored(IMainConstructBlock C)
	{
		return IsAlive && Data.Target.Construct == C;
	}

	public bool IsOn()
	{
		if (IsAlive)
		{
			return Data.Mode.Us;
		}
		return false;
	}

	public int ConstructableToIndex(MainConstruct C)
	{
		int i = 0;
		int count = Cs.Count;
		for (i = 0; i < count; i++)
		{
			if (C == Cs[i])
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Entries read like "[Taken]\t\tName: 87%". The prefix shows whether this beam or another one
	/// holds the vehicle, and the percentage is the alive-block fraction times 100, rounded. Null
	/// entries are labelled as destroyed.
	/// </summary>
	public string[] ConstructableListToNameArray()
	{
		string[] names = new string[Cs.Count];
		string text = string.Empty;
		for (int i = 0; i < Cs.Count; i++)
		{
			if (Cs[i] != null)
			{
				if (Cs[i].DockingRestricted.TractorBeamTargettingUs != null)
				{
					if (Cs[i].DockingRestricted.TractorBeamTargettingUs == this)
					{
						text = _locFile.Get("String_TakenByMe", "[Taken by me]\t\t", true);
					}
					else
					{
						text = _locFile.Get("String_Taken", "[Taken]\t\t", true);
					}
				}
				else
				{
					text = string.Empty;
				}
				names[i] = text + Cs[i].GetForce().Name + ": " + Rounding.R0(Cs[i].AllBasicsRestricted.GetFractionAliveBlocksIncludingSubConstructables() * 100f) + "%";
			}
			else
			{
				names[i] = _locFile.Get("String_Destroyed", "Destroyed!", true);
			}
		}
		return names;
	}

	/// <summary>
	/// beamShown starts false, so the effect target is cleared on every step where the beam is off,
	/// this construct is held, the target is missing or destroyed, or effects are disabled. Being
	/// held also switches the beam off.
	/// </summary>
	private void FixedRemoveBounding(ITimeStep dt)
	{
		bool beamShown = false;
		if (Data.Mode)
		{
			if (AmIBeingTractoredAndNeedToDisable())
			{
				SetOff();
			}
			else if (Data.Target.Construct != null && !Data.Target.Construct.Destroyed)
			{
				if (Data.EnabledEffects)
				{
					beamShown = true;
				}
				RunTractorBeam(dt);
			}
		}
		if (!beamShown)
		{
			_beamEffect.SetTarget(null);
		}
	}

	public void RunTractorBeam(ITimeStep dt)
	{
		if (P.Active)
		{
			ColliderProfile.Instance.TractorBeamRun.Start();
		}
		Vector3 gameWorldPosition = GameWorldPosition;
		Vector3 gameWorldForwards = GameWorldForwards;
		MainConstruct dockableConstruct = Data.Target.Construct;
		_beamEffect.SetTarget(new PositionReturnConstruct(dockableConstruct));
		// Aims at the target's origin block if it has one, otherwise at its centre of mass. The
		// direction is converted to this block's local frame, so the angles below are measured
		// from the block's facing.
		Vector3 aimPoint = ((!dockableConstruct.OriginRestricted.OriginBlockExists()) ? dockableConstruct.PartPhysicsRestricted.TotalMassInterface.GCOM : dockableConstruct.OriginRestricted.GetOriginBlockGlobalPosition());
		Vector3 toTarget = aimPoint - gameWorldPosition;
		Quaternion rotationToTarget = Quaternion.LookRotation(GlobalDirectionToLocalDirection(toTarget), Vector3.up);
		float y = rotationToTarget.eulerAngles.y;
		float x = rotationToTarget.eulerAngles.x;
		y = Angles.FixRot180To180(y);
		x = Angles.FixRot180To180(x);
		Quaternion gameWorldRotation = base.GameWorldRotation;
		Vector3 waypoint;
		if (Mathf.Abs(y) < Data.ApproachAzimuthAngle && Mathf.Abs(x) < Data.ApproachElevationAngle)
		{
			waypoint = gameWorldPosition + gameWorldForwards * Data.HoldDistance;
		}
		else
		{
			// Outside the cone the angles shrink by 2 percent, so the waypoint lies slightly
			// nearer the block's axis than the target, and over many steps the vehicle is drawn
			// round into the cone.
			y *= 0.98f;
			x *= 0.98f;
			Quaternion waypointRotation = Quaternion.Euler(x, y, 0f);
			float distance = toTarget.magnitude;
			// coneFraction is the off-axis angle relative to the cone: 0 on the axis, 1 at the cone edge.
			// It maps to t from -1 to 1, so range blends toward hold distance inside the cone and
			// toward safe distance beyond it.
			float coneFraction = new Vector2(y, x).magnitude / new Vector2(Data.ApproachAzimuthAngle, Data.ApproachElevationAngle).magnitude;
			float t = Interp.TwoPoints(0f, 2f, -1f, 1f, coneFraction);
			float range;
			// Mathf.Lerp clamps t to 0..1. With distance 100 and HoldDistance 20, t = -0.5 gives
			// 60; with SafeDistance 200, t = 0.5 gives 150.
			if (t < 0f)
			{
				range = Mathf.Lerp(distance, Data.HoldDistance, 0f - t);
			}
			else
			{
				range = Mathf.Lerp(distance, Data.SafeDistance, t);
			}
			waypoint = gameWorldPosition + waypointRotation * gameWorldRotation * Vector3.forward * range;
		}
		Vector3 position = dockableConstruct.PlatformPhysicsRestricted.GetRigidbody().position;
		Vector3 aimOffset = aimPoint - position;
		Vector3 move = waypoint - aimPoint;
		float moveLength = move.magnitude;
		float speedFactor = 10f;
		// Caps the step at 100 times the time step. At 0.02 s that is 2 units, so a 5-unit move is
		// scaled down to 2 units in the same direction.
		float maxMove = 10f * dt.DeltaTime * speedFactor;
		if (moveLength > maxMove)
		{
			move /= moveLength;
			move *= maxMove;
		}
		Vector3 goal = aimPoint + move;
		// Subtracting aimOffset converts the aim-point goal into a rigidbody-position goal, so the
		// aim point, not the body origin, follows the waypoint path.
		goal -= aimOffset;
		Rigidbody rigidbody = dockableConstruct.PlatformPhysicsRestricted.GetRigidbody();
		// This is the velocity that reaches goal in one step. Subtracting the current velocity and
		// applying it with VelocityChange sets the body's velocity to that value regardless of
		// mass.
		Vector3 force = (goal - rigidbody.position) / dt.DeltaTime;
		rigidbody.AddForce(force - rigidbody.velocity, ForceMode.VelocityChange);
		Quaternion holdRotation = Quaternion.Euler(Data.HoldElevation, Data.HoldAzimuth, Data.HoldRoll);
		Quaternion rotation = gameWorldRotation * holdRotation;
		RotateTheDockedUnit(rigidbody, rotation, dt);
		if (P.Active)
		{
			ColliderProfile.Instance.TractorBeamRun.Finish();
		}
	}

	private void RotateTheDockedUnit(Rigidbody rb, Quaternion idealRotation, ITimeStep dt)
	{
		Quaternion rotation = rb.rotation;
		// Slerp by the time step moves only part of the way toward idealRotation on each step.
		// Aligning both the forward and up vectors fixes the full orientation.
		Quaternion to = Quaternion.Slerp(rotation, idealRotation, dt.DeltaTime);
		Vectors.RotateUsingTorque(rb, rb.transform.forward, to * Vector3.forward, Time.deltaTime);
		Vectors.RotateUsingTorque(rb, rb.transform.up, to * Vector3.up, Time.deltaTime);
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.iBlockTypeStorage.TractorBeamStore.Add(this);
			GetConstructable().SchedulerRestricted.RegisterForFixedUpdate(FixedRemoveBounding);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.iBlockTypeStorage.TractorBeamStore.Remove(this);
			GetConstructable().SchedulerRestricted.UnregisterForFixedUpdate(FixedRemoveBounding);
		}
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_DockedVehicles", "Docked vehicles don't suffer or give collision damage", true));
	}

	private void CreateBeamEffect()
	{
		_beamEffect = R_Blocks.TractorBeam.InstantiateACopy(GameWorldPosition + GameWorldForwards * 3f, base.GameWorldRotation);
		_beamEffect.gameObject.SetActive(value: false);
		ICarriedObjectReference iCarriedObjectReference = CarryThisWithUs(_beamEffect.gameObject, LevelOfDetail.Medium);
	}
}
