/*
 * Drives a bulkhead door block from the IsClosed flag in Data. Open, Close and the Secondary
 * toggle only change that flag; its change action tells the vehicle's restricted pumps whether the
 * block's positions are filled or freed. Each valid sub-object becomes a DoorSubObject, and while
 * the block belongs to a construct a scheduled update steps each one toward the open or closed
 * angle. Water tightness and pathfinding read the same flag together with whether the block is
 * alive.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Core;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.Types.Helpful;
using SeltaVel.Ui.Tips;
using System;
using System.Collections.Generic;
using UnityEngine;

internal class MovingDoor : Block, IDoor
{
	public override void BlockStart()
	{
		// Under unit testing no change action is hooked and no door parts are built, so the flag
		// can still change but nothing reacts to it.
		if (Constants.Get.IsUnitTesting)
		{
			return;
		}
		this.Data.IsClosed.SetChangeAction(delegate(bool newValue, bool oldValue, ChangeFunctionCallType change)
		{
			this.OnStatusChange(newValue);
		}, true, false);
		for (int i = 0; i < this.item.SubObjects.SubObjectCount; i++)
		{
			// The values read under "A" and "S", 90 and 5 by default, become the opened angle and
			// per-update step in degrees; sub-objects failing validation are dropped.
			MovingDoor.DoorSubObject doorSubObject = new MovingDoor.DoorSubObject(this, i, this.item.Code.Variables.GetFloat("A", 90f), this.item.Code.Variables.GetFloat("S", 5f));
			if (doorSubObject.IsValid)
			{
				this.m_AllDoors.Add(doorSubObject);
			}
		}
	}

	public void Open()
	{
		this.Data.IsClosed.Us = false;
	}

	public void Close()
	{
		this.Data.IsClosed.Us = true;
	}

	private void OnStatusChange(bool newStatus)
	{
		Vehicle vehicle = this.GetConstructableOrSubConstructable() as Vehicle;
		if (vehicle == null)
		{
			return;
		}
		if (newStatus)
		{
			// count starts at 1 and GetPosition may raise it through ref, so the loop covers every
			// position the block reports; closing fills them, opening frees them.
			int count = 1;
			int i = 0;
			while (i < count)
			{
				vehicle.PumpsRestricted.PositionFilled(this, base.GetPosition(i, ref count));
				i++;
			}
		}
		else
		{
			int count2 = 1;
			int j = 0;
			while (j < count2)
			{
				vehicle.PumpsRestricted.PositionFreed(base.GetPosition(j, ref count2));
				j++;
			}
		}
	}

	public override void StateChanged(IBlockStateChange TheChange)
	{
		base.StateChanged(TheChange);
		if (TheChange.IsAvailableToConstruct)
		{
			// A block with no valid door parts never registers, so both registration and removal
			// only happen when there is something to animate.
			if (this.m_AllDoors.Count > 0)
			{
				this.GetConstructable().SchedulerRestricted.RegisterForUpdate(new Action<ITimeStep>(this.SetPositionDoorsMethod));
				return;
			}
		}
		else if (TheChange.IsLostToConstructOrConstructLost && this.m_AllDoors.Count > 0)
		{
			this.GetConstructable().SchedulerRestricted.UnregisterForUpdate(new Action<ITimeStep>(this.SetPositionDoorsMethod));
		}
	}

	private void SetPositionDoorsMethod(ITimeStep dt)
	{
		if (this.m_AllDoors.Count > 0)
		{
			foreach (MovingDoor.DoorSubObject doorSubObject in this.m_AllDoors)
			{
				doorSubObject.Animate(this.Data.IsClosed);
			}
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(MovingDoor._locFile.Get("SpecialName", "Bulkhead door"), MovingDoor._locFile.Get("SpecialDescription", "An armored door that you can open or close"));
		if (!this.Data.IsClosed)
		{
			tip.SetSpecial_Interaction(MovingDoor._locFile.Get("Return_PressQToClose", "Press <<Q>> to close"));
		}
		else
		{
			tip.SetSpecial_Interaction(MovingDoor._locFile.Get("Return_PressQToOpen", "Press <<Q>> to open"));
		}
	}

	public override void Secondary(Transform T)
	{
		if (this.Data.IsClosed)
		{
			this.Open();
			return;
		}
		this.Close();
	}

	public override bool IsPathfindable()
	{
		// A destroyed door is always passable and never watertight, whatever IsClosed holds.
		return !this.IsAlive || !this.Data.IsClosed;
	}

	public override bool IsWaterTight()
	{
		return this.IsAlive && this.Data.IsClosed;
	}

	public DoorData Data { get; set; } = new DoorData(0U);

	private List<MovingDoor.DoorSubObject> m_AllDoors = new List<MovingDoor.DoorSubObject>();

	public static ILocFile _locFile = Loc.GetFile("Decor_BulkheadDoor");

	/// <summary>
	/// Wraps one moving sub-object: it carries the part, paints its mesh in the block's colour and
	/// tracks its current angle in radians, starting at 0, the closed angle.
	/// </summary>
	private class DoorSubObject
	{
		public bool IsValid
		{
			get
			{
				return null != this.m_TheBlockThatContainsTheSubObjects;
			}
		}

		public DoorSubObject(Block TheBlockThatContainsTheSubObjects, int SubObjectNo, float openedAngleDeg, float stepAngleDeg)
		{
			// Only a non-null block and an in-range index set the fields; otherwise the block
			// reference stays null and IsValid is false.
			if (null != TheBlockThatContainsTheSubObjects && SubObjectNo >= 0 && SubObjectNo < TheBlockThatContainsTheSubObjects.item.SubObjects.SubObjects.Count)
			{
				this.m_TheBlockThatContainsTheSubObjects = TheBlockThatContainsTheSubObjects;
				SubObjectReference subObjectReference = TheBlockThatContainsTheSubObjects.item.SubObjects.SubObjects[SubObjectNo];
				// Multiplying by pi/180 converts degrees to radians: the defaults 90 and 5 give
				// about 1.5708 and 0.0873, so a full swing takes 18 updates.
				this.STEP_ANGLE = stepAngleDeg * 0.017453292f;
				this.m_OpenedDoorAngle = openedAngleDeg * 0.017453292f;
				this.m_DoorMobilePart = TheBlockThatContainsTheSubObjects.CarryThisWithUs(SubObjectNo, LevelOfDetail.Mobile);
				this.m_DoorMobilePartMesh = this.m_DoorMobilePart.ObjectItself.GetComponent<MeshFilter>().mesh;
				this.m_DoorMobilePartOffsetPosition = subObjectReference.LocalPosition;
				this.SetColor();
			}
		}

		public void SetColor()
		{
			if (null != this.m_DoorMobilePartMesh)
			{
				this.m_TheBlockThatContainsTheSubObjects.PaintMesh(this.m_DoorMobilePartMesh, this.m_TheBlockThatContainsTheSubObjects.GetColor(DontDisplayIf.None));
			}
		}

		public void Animate(bool IsClosed)
		{
			float targetAngle = IsClosed ? 0f : this.m_OpenedDoorAngle;
			if (targetAngle == this.m_CurrentDoorAngle)
			{
				return;
			}
			this.m_DoorMobilePart.ObjectItself.transform.position -= this.m_DoorMobilePartOffsetPosition;
			float previousAngle = this.m_CurrentDoorAngle;
			if (targetAngle > this.m_CurrentDoorAngle)
			{
				// The step is clamped at the target: with 90 degrees open and a 7 degree step,
				// twelve updates reach 84, the thirteenth would give 91 but stops at 90, letting
				// the equality check above end the motion.
				this.m_CurrentDoorAngle += this.STEP_ANGLE;
				if (this.m_CurrentDoorAngle > targetAngle)
				{
					this.m_CurrentDoorAngle = targetAngle;
				}
			}
			else
			{
				this.m_CurrentDoorAngle -= this.STEP_ANGLE;
				if (this.m_CurrentDoorAngle < targetAngle)
				{
					this.m_CurrentDoorAngle = targetAngle;
				}
			}
			this.m_DoorMobilePart.RotateAroundLocalAxis(Vector3.up, this.m_CurrentDoorAngle - previousAngle);
			this.m_DoorMobilePart.ObjectItself.transform.position += this.m_DoorMobilePartOffsetPosition;
		}

		private float m_CurrentDoorAngle;

		private readonly float m_OpenedDoorAngle;

		private readonly float STEP_ANGLE = 0.017453292f;

		private readonly ICarriedObjectReference m_DoorMobilePart;

		private readonly Mesh m_DoorMobilePartMesh;

		private readonly Vector3 m_DoorMobilePartOffsetPosition;

		private readonly Block m_TheBlockThatContainsTheSubObjects;
	}
}
