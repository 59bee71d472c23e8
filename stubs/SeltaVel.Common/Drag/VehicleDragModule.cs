// Replacement for the framework's VehicleDragModule, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Common.Forces;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Common.Drag
{
	/// <summary>
	/// Works out the drag on a vehicle from the faces of its skin: along each axis, the faces met
	/// by the air each give a force against the motion of half the air density times the speed
	/// squared times the drag coefficient, acting at the middle of those faces.
	/// </summary>
	public class VehicleDragModule
	{
		private readonly float _dragCoefficient;
		private readonly float _angularDragCoefficient;
		private Vector3 _localVelocity;
		private Vector3 _localAngularVelocity;
		private Vector3 _velocity;
		private readonly int[] _faceCounts = new int[6];
		private readonly Vector3[] _faceCentres = new Vector3[6];

		public VehicleDragModule(float dragCoefficient, float angularDragCoefficient)
		{
			_dragCoefficient = dragCoefficient;
			_angularDragCoefficient = angularDragCoefficient;
		}

		public SkinFaceLists _calcs = new SkinFaceLists();

		public void SetLocalVelocities(Vector3 localVelocity, Vector3 localAngularVelocity, Vector3 velocity)
		{
			_localVelocity = localVelocity;
			_localAngularVelocity = localAngularVelocity;
			_velocity = velocity;
		}

		/// <summary>
		/// Counts the faces on each side and finds their middles, away from the main thread.
		/// </summary>
		public void DoADragCalc(object waterLevelFinder, object gameObject)
		{
			for (int i = 0; i < 6; i++)
			{
				List<Vector3i> faces = _calcs.Facing(i / 2, i % 2 == 0);
				lock (faces)
				{
					_faceCounts[i] = faces.Count;
					_faceCentres[i] = SkinFaceLists.Centre(faces);
				}
			}
		}

		public Drags FixedUpdateDrag(object gameObject, Vector3 localCentreOfMass, float airDensity)
		{
			Vector3 localForce = Vector3.zero;
			Vector3[] positions = new Vector3[3];
			for (int axis = 0; axis < 3; axis++)
			{
				float speed = _localVelocity[axis];
				int side = axis * 2 + (speed >= 0f ? 0 : 1);
				float force = 0.5f * airDensity * speed * speed * _dragCoefficient * _faceCounts[side];
				localForce[axis] = -Math.Sign(speed) * force;
				positions[axis] = _faceCounts[side] > 0 ? _faceCentres[side] : localCentreOfMass;
			}
			Vector3 globalForce = _velocity.sqrMagnitude > 0f ? -_velocity.normalized * localForce.magnitude : Vector3.zero;
			return new Drags
			{
				LocalDragForces = localForce,
				LocalAirDragForces = localForce,
				GlobalDragForces = globalForce,
				LocalPositionOfXDragApplication = positions[0],
				LocalPositionOfYDragApplication = positions[1],
				LocalPositionOfZDragApplication = positions[2],
				RigidbodyAngularDragCoefficient = _angularDragCoefficient * (1f + _localAngularVelocity.magnitude)
			};
		}

		/// <summary>
		/// The faces met and the drag coefficient when moving in a direction of the construct.
		/// </summary>
		public string GetDragString(Vector3i direction, bool withFriction = false)
		{
			int axis = direction.x != 0 ? 0 : direction.y != 0 ? 1 : 2;
			bool positive = direction.x + direction.y + direction.z > 0;
			int faces = _faceCounts[axis * 2 + (positive ? 0 : 1)];
			return string.Format("{0} faces x {1} drag coefficient", faces, _dragCoefficient);
		}

		public string GetAngularDragString()
		{
			return string.Format("{0} angular drag coefficient", _angularDragCoefficient);
		}

		public void CleanUpOnDestroy()
		{
			_calcs = new SkinFaceLists();
			Array.Clear(_faceCounts, 0, _faceCounts.Length);
		}
	}
}
