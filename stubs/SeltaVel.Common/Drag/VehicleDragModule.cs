// Replacement for the framework's VehicleDragModule, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Common.Forces;
using SeltaVel.Core.SeaSurface;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.Common.Drag
{
	/// <summary>
	/// Works out the drag on a vehicle from the faces of its skin (one square metre each), each in the
	/// water for the share of its height below the water level there and in the air for the rest. Along each axis the faces
	/// met give a force against the motion of half the medium's density times the speed squared times
	/// the drag coefficient, acting at the middle of those faces. Turning, each face that the turn
	/// drives into the medium is met the same way at its own speed (the turn rate times its distance
	/// from the centre of mass); that drag is handed to the rigidbody as the angular drag that takes
	/// the same energy from the turn, on top of the angular drag coefficient.
	/// </summary>
	public class VehicleDragModule
	{
		/// <summary>
		/// The densities are taken as shares of water's: water's is 1, so that half the density times the speed squared
		/// times the drag coefficient is the push on a square metre of face.
		/// </summary>
		public const float WaterDensity = 2f;

		/// <summary>
		/// The air's density at sea level, its real share of water's (1.225 to 1000 kilograms a cubic metre); the
		/// callers give the air's density at the vehicle's height as a share of it.
		/// </summary>
		public const float SeaLevelAirDensity = WaterDensity * 1.225f / 1000f;

		private readonly float _dragCoefficient;
		private readonly float _angularDragCoefficient;
		private Vector3 _localVelocity;
		private Vector3 _localAngularVelocity;
		private Vector3 _localCentreOfMass;
		private readonly float[] _airFaces = new float[6];
		private readonly float[] _waterFaces = new float[6];
		private readonly Vector3[] _airCentres = new Vector3[6];
		private readonly Vector3[] _waterCentres = new Vector3[6];
		// For a turn about each axis, one way (0) and the other (1), the faces it drives into the air and into the
		// water: the sum of the cube of each one's speed for a unit turn rate.
		private readonly float[,] _airTurn = new float[3, 2];
		private readonly float[,] _waterTurn = new float[3, 2];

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
		}

		/// <summary>
		/// Sorts the faces on each side into the air and the water and finds their middles, and sums what a turn about
		/// each axis drives into each, away from the main thread. The share of a face under water is the share of its
		/// height (in the world) below the water level there.
		/// </summary>
		public void DoADragCalc(ILocalWaterLevelFinder waterLevelFinder, ITransformer gameObject)
		{
			float[,] airTurn = new float[3, 2];
			float[,] waterTurn = new float[3, 2];
			Quaternion rotation = gameObject != null ? gameObject.SafeRotation : Quaternion.identity;
			for (int i = 0; i < 6; i++)
			{
				int axis = i / 2;
				Vector3 outwards = Vector3.zero;
				outwards[axis] = i % 2 == 0 ? 1f : -1f;
				Vector3 across = Vector3.zero;
				across[(axis + 1) % 3] = 1f;
				Vector3 along = Vector3.zero;
				along[(axis + 2) % 3] = 1f;
				float halfHeight = 0.5f * (Mathf.Abs((rotation * across).y) + Mathf.Abs((rotation * along).y));
				float air = 0f;
				float water = 0f;
				Vector3 airSum = Vector3.zero;
				Vector3 waterSum = Vector3.zero;
				List<Vector3i> faces = _calcs.Facing(axis, i % 2 == 0);
				lock (faces)
				{
					foreach (Vector3i face in faces)
					{
						Vector3 local = new Vector3(face.x, face.y, face.z) + outwards * 0.5f;
						float wet = 0f;
						if (waterLevelFinder != null && gameObject != null)
						{
							float depth = waterLevelFinder.GetWaterLevel(local) - (gameObject.SafePosition + rotation * local).y;
							wet = halfHeight > 0f ? Mathf.Clamp01((depth + halfHeight) / (2f * halfHeight)) : (depth > 0f ? 1f : 0f);
						}
						air += 1f - wet;
						water += wet;
						airSum += local * (1f - wet);
						waterSum += local * wet;
						Vector3 arm = local - _localCentreOfMass;
						for (int turnAxis = 0; turnAxis < 3; turnAxis++)
						{
							Vector3 turn = Vector3.zero;
							turn[turnAxis] = 1f;
							// The face's speed into the medium for a unit turn one way; the other way drives the faces with the
							// opposite sign.
							float speed = Vector3.Dot(Vector3.Cross(turn, arm), outwards);
							int way = speed > 0f ? 0 : 1;
							float cube = Mathf.Abs(speed * speed * speed);
							airTurn[turnAxis, way] += cube * (1f - wet);
							waterTurn[turnAxis, way] += cube * wet;
						}
					}
				}
				_airFaces[i] = air;
				_waterFaces[i] = water;
				_airCentres[i] = air > 0f ? airSum / air : Vector3.zero;
				_waterCentres[i] = water > 0f ? waterSum / water : Vector3.zero;
			}
			Array.Copy(airTurn, _airTurn, airTurn.Length);
			Array.Copy(waterTurn, _waterTurn, waterTurn.Length);
		}

		public Drags FixedUpdateDrag(IThreadedGameObject gameObject, Vector3 localCentreOfMass, float airDensity)
		{
			_localCentreOfMass = localCentreOfMass;
			float airDensityHere = SeaLevelAirDensity * airDensity;
			Vector3 localForce = Vector3.zero;
			Vector3 localAirForce = Vector3.zero;
			Vector3[] positions = new Vector3[3];
			for (int axis = 0; axis < 3; axis++)
			{
				float speed = _localVelocity[axis];
				int side = axis * 2 + (speed >= 0f ? 0 : 1);
				float perFace = 0.5f * speed * speed * _dragCoefficient;
				float air = perFace * airDensityHere * _airFaces[side];
				float water = perFace * WaterDensity * _waterFaces[side];
				localForce[axis] = -Math.Sign(speed) * (air + water);
				localAirForce[axis] = -Math.Sign(speed) * air;
				positions[axis] = air + water > 0f ? (_airCentres[side] * air + _waterCentres[side] * water) / (air + water) : localCentreOfMass;
			}
			// The power the faces' drag takes from the turn, over twice the turn's energy, is the angular drag that takes it
			// at the same rate.
			Vector3 inertia = gameObject != null && gameObject.Rigidbody != null ? gameObject.Rigidbody.inertiaTensor : Vector3.one;
			float power = 0f;
			float twiceEnergy = 0f;
			for (int axis = 0; axis < 3; axis++)
			{
				float rate = _localAngularVelocity[axis];
				int way = rate >= 0f ? 0 : 1;
				power += 0.5f * _dragCoefficient * Mathf.Abs(rate * rate * rate) * (airDensityHere * _airTurn[axis, way] + WaterDensity * _waterTurn[axis, way]);
				twiceEnergy += inertia[axis] * rate * rate;
			}
			Quaternion rotation = gameObject != null ? gameObject.SafeRotation : Quaternion.identity;
			Vector3 origin = gameObject != null ? gameObject.SafePosition : Vector3.zero;
			return new Drags
			{
				LocalDragForces = localForce,
				LocalAirDragForces = localAirForce,
				GlobalDragForces = rotation * localForce,
				LocalPositionOfXDragApplication = positions[0],
				LocalPositionOfYDragApplication = positions[1],
				LocalPositionOfZDragApplication = positions[2],
				GlobalPositionOfZDragApplication = origin + rotation * positions[2],
				RigidbodyAngularDragCoefficient = _angularDragCoefficient + (twiceEnergy > 0f ? power / twiceEnergy : 0f)
			};
		}

		/// <summary>
		/// The faces met and the drag coefficient when moving in a direction of the construct.
		/// </summary>
		public string GetDragString(Vector3i direction, bool withFriction = false)
		{
			int axis = direction.x != 0 ? 0 : direction.y != 0 ? 1 : 2;
			bool positive = direction.x + direction.y + direction.z > 0;
			int side = axis * 2 + (positive ? 0 : 1);
			return string.Format("{0:0.#} faces in air, {1:0.#} in water x {2} drag coefficient", _airFaces[side], _waterFaces[side], _dragCoefficient);
		}

		public string GetAngularDragString()
		{
			return string.Format("{0} angular drag coefficient", _angularDragCoefficient);
		}

		public void CleanUpOnDestroy()
		{
			_calcs = new SkinFaceLists();
			Array.Clear(_airFaces, 0, _airFaces.Length);
			Array.Clear(_waterFaces, 0, _waterFaces.Length);
			Array.Clear(_airTurn, 0, _airTurn.Length);
			Array.Clear(_waterTurn, 0, _waterTurn.Length);
		}
	}
}
