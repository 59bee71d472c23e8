// Replacement for the framework's VehicleForces, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.Common.Forces
{
	/// <summary>
	/// The forces asked of a vehicle in a fixed update, added up into one force and one torque about
	/// the centre of mass, with drag added, ready to apply to the rigidbody.
	/// </summary>
	public class VehicleForces : IVehicleForces
	{
		private readonly List<IVehicleForce> _requested;

		// The total last pushed to the rigidbody, which it applies in its coming step.
		private VehicleTotalForceCopy _pushed;

		public VehicleForces(int capacity)
		{
			_requested = new List<IVehicleForce>(capacity);
			LastForces = new List<IVehicleForce>(capacity);
		}

		public VehicleTotalForceSet CalculatedForce { get; } = new VehicleTotalForceSet();

		public VehicleTotalForceSet ServerProvidedForce { get; } = new VehicleTotalForceSet();

		public VehicleTotalForceSet ClientInterpolatedForce { get; set; } = new VehicleTotalForceSet();

		public Drags DragForce { get; private set; } = new Drags();

		/// <summary>
		/// The forces added up last time, kept for display.
		/// </summary>
		public List<IVehicleForce> LastForces { get; private set; }

		/// <summary>
		/// Held while the last forces are rewritten, and by readers that must see them unchanged.
		/// </summary>
		public object Lock { get; } = new object();

		public int LastForceCount
		{
			get
			{
				return LastForces.Count;
			}
		}

		public void Add(IVehicleForce force)
		{
			if (force == null)
			{
				return;
			}
			lock (_requested)
			{
				_requested.Add(force);
			}
		}

		/// <summary>
		/// Adds up the forces asked for since last time: each acts at its point in the world (local
		/// points are turned about the centre of mass by the vehicle's rotation) and adds its torque
		/// about the centre of mass. Pooled forces go back to their pools.
		/// </summary>
		public void CalculateRequestedForces(Vector3 globalCentreOfMass, Vector3 localCentreOfMass, Quaternion rotation)
		{
			Vector3 force = Vector3.zero;
			Vector3 torque = Vector3.zero;
			IVehicleForce[] requested;
			lock (_requested)
			{
				requested = _requested.ToArray();
				_requested.Clear();
			}
			lock (Lock)
			{
				foreach (IVehicleForce last in LastForces)
				{
					VehicleForce old = last as VehicleForce;
					if (old != null)
					{
						Release(old);
					}
				}
				LastForces.Clear();
				foreach (IVehicleForce request in requested)
				{
					Vector3 position = globalCentreOfMass;
					VehicleForce pooled = request as VehicleForce;
					if (pooled != null)
					{
						if (pooled.AtCentreOfMass)
						{
							position = globalCentreOfMass;
						}
						else if (pooled.IsLocal)
						{
							position = globalCentreOfMass + rotation * (pooled.Position - localCentreOfMass);
						}
						else
						{
							position = pooled.Position;
						}
						pooled.LastGlobalPosition = position;
						torque += pooled.ExcessTorque;
					}
					force += request.Force;
					torque += Vector3.Cross(position - globalCentreOfMass, request.Force);
					LastForces.Add(request);
				}
			}
			CalculatedForce.Force = force;
			CalculatedForce.Torque = torque;
		}

		/// <summary>
		/// Adds the drag to the forces added up, each axis's drag acting where the drag calculation put
		/// it (so drag off the centre of mass turns the body), and gives the total to apply.
		/// </summary>
		public VehicleTotalForceCopy AddDragForceToCalculation(Drags drags, Vector3 velocity, float mass, Vector3 globalCentreOfMass, Vector3 localCentreOfMass, ITransformer gameObject)
		{
			DragForce = drags ?? new Drags();
			// The total pushed last time reaches the body in the coming physics step, before this one: the drag works on
			// the velocity the body will have then.
			VehicleTotalForceCopy pending = _pushed;
			_pushed = null;
			if (pending != null && mass > 0f)
			{
				velocity += pending.Force / mass * Time.fixedDeltaTime;
			}
			Quaternion rotation = gameObject != null ? gameObject.SafeRotation : Quaternion.identity;
			Vector3 localVelocity = Quaternion.Inverse(rotation) * velocity;
			Vector3 localDrag = DragForce.LocalDragForces;
			Vector3[] positions = { DragForce.LocalPositionOfXDragApplication, DragForce.LocalPositionOfYDragApplication, DragForce.LocalPositionOfZDragApplication };
			Vector3 localTorque = Vector3.zero;
			for (int axis = 0; axis < 3; axis++)
			{
				// Drag slows the body and never reverses it: along each axis it works against the motion, at most with the
				// force that stops it in one fixed step.
				float stopping = mass * localVelocity[axis] / Time.fixedDeltaTime;
				Vector3 axisDrag = Vector3.zero;
				axisDrag[axis] = stopping > 0f ? Mathf.Clamp(localDrag[axis], -stopping, 0f) : Mathf.Clamp(localDrag[axis], 0f, -stopping);
				localDrag[axis] = axisDrag[axis];
				localTorque += Vector3.Cross(positions[axis] - localCentreOfMass, axisDrag);
			}
			return new VehicleTotalForceCopy(CalculatedForce.Force + rotation * localDrag, CalculatedForce.Torque + rotation * localTorque);
		}

		/// <summary>
		/// Pushes the total to the rigidbody, unless network states drive the vehicle (a client's copy).
		/// </summary>
		public void ApplyRequestedForce(Rigidbody rigidbody, VehicleTotalForceCopy forces, bool drivenByNetwork)
		{
			if (rigidbody == null || forces == null || drivenByNetwork)
			{
				return;
			}
			rigidbody.AddForce(forces.Force);
			rigidbody.AddTorque(forces.Torque);
			_pushed = forces;
		}

		public void CleanUpOnDestroy()
		{
			lock (_requested)
			{
				_requested.Clear();
			}
			LastForces.Clear();
			CalculatedForce.Clear();
		}

		private static void Release(VehicleForce force)
		{
			force.TryRelease();
		}
	}
}
