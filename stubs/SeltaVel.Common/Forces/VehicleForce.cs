// Replacement for the framework's pooled vehicle force, written from the callers of the force pools' Acquire().Initialise.
using SeltaVel.Core.ObjectPooling.Concurrency.Simple;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Common.Forces
{
	/// <summary>
	/// A force at a point, either in the world or local to the main hull, or at the centre of mass,
	/// handed out by a force pool (ForceAtGlobalPoint, ForceAtMainHullLocalPoint, ComForce), to which
	/// TryRelease gives it back.
	/// </summary>
	public abstract class VehicleForce : Recyclable, IVehicleForce
	{
		protected VehicleForce(bool local, bool atCentreOfMass)
		{
			IsLocal = local;
			AtCentreOfMass = atCentreOfMass;
		}

		public bool IsLocal { get; private set; }

		public bool AtCentreOfMass { get; private set; }

		public Vector3 Force { get; private set; }

		/// <summary>
		/// Where the force acts: in the world for global forces, in the main hull for local ones.
		/// </summary>
		public Vector3 Position { get; private set; }

		public enumForceType Type { get; private set; }

		/// <summary>
		/// A torque in world axes applied on top of the torque of the force itself; zero once the
		/// force is initialised again.
		/// </summary>
		public Vector3 ExcessTorque { get; set; }

		/// <summary>
		/// Where the force acted in the world when the forces were last added up.
		/// </summary>
		public Vector3 LastGlobalPosition { get; set; }

		public VehicleForce Initialise(Vector3 force, Vector3 position, enumForceType type = default(enumForceType))
		{
			Force = force;
			Position = position;
			Type = type;
			ExcessTorque = Vector3.zero;
			LastGlobalPosition = IsLocal ? Vector3.zero : position;
			return this;
		}

		public VehicleForce Initialise(Vector3 force, enumForceType type = default(enumForceType))
		{
			return Initialise(force, Vector3.zero, type);
		}

		public Vector3 GetGlobalPosition(object gameObject, Vector3 localCentreOfMass)
		{
			return LastGlobalPosition;
		}
	}
}
