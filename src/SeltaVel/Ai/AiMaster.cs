using System;
using System.Collections.Generic;
using SeltaVel.Ai.Common;
using SeltaVel.Ai.Interfaces;
using SeltaVel.Ai.Modules;
using SeltaVel.Ai.Modules.Behaviour;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Ai.Targetting;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Timing;
using SeltaVel.Pathfinding.Agents;
using UnityEngine;

namespace SeltaVel.Ai
{
	/// <summary>
	/// The AI of one mainframe. Each fixed update, in a mode where the AI chooses its own way, the
	/// selected behaviour picks where to go (after the pack's adjustments) and hands the point to
	/// the selected manoeuvre, which steers the platform; on patrol or in fleet move the manoeuvre
	/// steers for the current order instead. Enabled additional routines then run. The movement and
	/// firing modes are kept in the pack.
	/// </summary>
	public class AiMaster
	{
		/// <summary>How near (metres, across the ground) a vehicle comes to an order's point for it to be done.</summary>
		public const float OrderReachedDistance = 10f;

		public AiMaster(IPlatformInterface platform, IAiTargetGetter targets, NavAgent navigation, AiMasterPack pack)
		{
			Platform = platform;
			Targets = targets;
			Navigation = navigation;
			Pack = pack ?? new AiMasterPack(0u);
			Common.PlatformInterface = platform;
			Pack.Adjustments.Platform = platform;
			foreach (AiBaseAbstract package in Pack.Packages)
			{
				package.AssignPlatformInterface(platform, Common);
			}
		}

		public IPlatformInterface Platform { get; private set; }

		public IAiTargetGetter Targets { get; private set; }

		/// <summary>The path finder of the platform.</summary>
		public NavAgent Navigation { get; private set; }

		public AiMasterPack Pack { get; private set; }

		public AiVehicleManoeuvreCommonVariables Common { get; } = new AiVehicleManoeuvreCommonVariables();

		public AiDisplayOptions Display { get; } = new AiDisplayOptions();

		/// <summary>The simple AI cards that drive this AI instead of its own routines.</summary>
		public List<ISimpleAI> SimpleAIs { get; } = new List<ISimpleAI>();

		/// <summary>How much longer (seconds) the AI's paths are shown.</summary>
		public float ViewPathsCounter { get; set; }

		/// <summary>The routines may only be added from the user interface; this is the AI itself.</summary>
		public AiMaster UiOnly
		{
			get { return this; }
		}

		public MovementType MovementType
		{
			get { return Pack.Movement.Us; }
			set { Pack.Movement.Us = value; }
		}

		public FiringType FiringType
		{
			get { return Pack.Firing.Us; }
			set { Pack.Firing.Us = value; }
		}

		public void SetOff()
		{
			MovementType = MovementType.Off;
			FiringType = FiringType.Off;
		}

		public void SetOn()
		{
			MovementType = MovementType.AI;
			FiringType = FiringType.On;
		}

		public void SetAutomatic()
		{
			MovementType = MovementType.UnifiedAutomated;
			FiringType = FiringType.Automatic;
		}

		public void SetPatrol()
		{
			MovementType = MovementType.CruiseControl;
		}

		public void SetFleetMove()
		{
			MovementType = MovementType.FleetMove;
		}

		/// <summary>
		/// Selects the behaviour of that id (when the pack has it) and lets the AI run it.
		/// </summary>
		public void EnableBehaviour(uint uniqueId)
		{
			if (Pack.Has(uniqueId))
			{
				Pack.SelectedBehaviourId.Us = uniqueId;
			}
			MovementType = MovementType.UnifiedAutomated;
		}

		/// <summary>
		/// Adds the behaviour; null when there is none or the pack already holds one of the same
		/// guid.
		/// </summary>
		public T AddBehaviour<T>(T behaviour) where T : BehaviourAbstract
		{
			return AddRoutine(behaviour);
		}

		public T AddManoeuvre<T>(T manoeuvre) where T : ManoeuvreAbstract
		{
			return AddRoutine(manoeuvre);
		}

		public T AddAdditional<T>(T additional) where T : AdditionalAbsract
		{
			return AddRoutine(additional);
		}

		/// <summary>
		/// Takes the routine of that guid out of the pack (the selection then moves to what is left).
		/// </summary>
		public bool RemovePackage(Guid guid)
		{
			AiBaseAbstract routine = Pack.Packages.Find(t => t.OurId.Guid == guid);
			if (routine == null)
			{
				return false;
			}
			Pack.Remove(routine);
			Pack.EnsureSomethingSelected();
			return true;
		}

		private T AddRoutine<T>(T routine) where T : AiBaseAbstract
		{
			if (routine == null)
			{
				return null;
			}
			Guid guid = routine.OurId.Guid;
			if (guid != Guid.Empty && Pack.Packages.Exists(t => t.OurId.Guid == guid))
			{
				return null;
			}
			routine.AssignPlatformInterface(Platform, Common);
			Pack.Add(routine);
			return routine;
		}

		public void RunFixedUpdate(ISectorTimeStep dt)
		{
			bool steered = false;
			IManoeuvre manoeuvre;
			IBehaviour behaviour;
			if (ChoosesItsOwnWay(MovementType) && Pack.GetSelectedManoeuvre(out manoeuvre) && Pack.GetSelectedBehaviour(out behaviour))
			{
				BehaviourAbstract routine = behaviour as BehaviourAbstract;
				if (routine != null)
				{
					SteerPoint point = new SteerPoint();
					if (Platform != null)
					{
						point.OurPos = Platform.CentreOfMass;
					}
					steered = routine.Move(Pack.Adjustments, manoeuvre, point, Platform != null ? Platform.MainTargetPosition : null, Display);
				}
			}
			else if ((MovementType == MovementType.Travel || MovementType == MovementType.PlayerOrder) && Platform != null && Pack.GetSelectedManoeuvre(out manoeuvre))
			{
				steered = FollowOrders(manoeuvre);
			}
			Common.Compliance.Update(dt, steered);
			foreach (AiBaseAbstract package in Pack.Packages)
			{
				AdditionalAbsract additional = package as AdditionalAbsract;
				if (additional != null && additional.Enabled.Us)
				{
					additional.Run(dt);
				}
			}
			ViewPathsCounter = Math.Max(0f, ViewPathsCounter - dt.DeltaTime);
		}

		/// <summary>
		/// On patrol (the vehicle's own route) or in fleet move (the fleet's route, each vehicle in its
		/// place in the formation) the manoeuvre steers for the current order's point; an order is
		/// done once the vehicle is within OrderReachedDistance of it. False when there is no order.
		/// </summary>
		private bool FollowOrders(IManoeuvre manoeuvre)
		{
			IUniversalTransformReturn order = Platform.Orders(MovementType, OrderReachedDistance).CurrentPoint;
			if (order == null)
			{
				return false;
			}
			Vector3 position;
			Quaternion rotation;
			Platform.GetOrderPosAndRot(order, MovementType, out position, out rotation);
			SteerPoint point = new SteerPoint { OurPos = Platform.CentreOfMass, RotationToEndOn = rotation };
			float distance = Vector3.Distance(position, point.OurPos);
			point.SetGoal(position, distance, distance > 50f);
			manoeuvre.GoHere(point);
			return true;
		}

		private static bool ChoosesItsOwnWay(MovementType type)
		{
			return type == MovementType.AI;
		}
	}
}
