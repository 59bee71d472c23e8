using SeltaVel.Core.Help;
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.PartPhysics
{
	/// <summary>
	/// The linear and angular velocity of a construct, taken from its rigidbody or, without one, from how
	/// far its centre of mass moved over the fixed time step.
	/// </summary>
	public class ConstructableVelocities : IVelocities
	{
		private Vector3 _lastCentreOfMass;
		private bool _haveLastCentreOfMass;
		private Quaternion _rotation = Quaternion.identity;
		
		public Vector3 VelocityVector { get; private set; }
		
		public Vector3 AngularVelocity { get; private set; }
		
		public Vector3 LocalVelocityVector => Quaternion.Inverse(_rotation) * VelocityVector;
		
		public Vector3 GroundVelocityVector => new Vector3(VelocityVector.x, 0f, VelocityVector.z);
		
		public float VelocityMagnitude => VelocityVector.magnitude;
		
		public float ForwardVelocity => Vector3.Dot(VelocityVector, _rotation * Vector3.forward);
		
		public Vector3 LocalAngularVelocityVector => Quaternion.Inverse(_rotation) * AngularVelocity;
		
		public float VelocityInParticularDirection(Vector3 direction)
		{
			return Vector3.Dot(VelocityVector, direction.normalized);
		}
		
		public void UpdateFromRigidbody(IThreadedGameObject gameObject, Vector3 velocity, Vector3 angularVelocity)
		{
			_rotation = gameObject.SafeRotation;
			VelocityVector = velocity;
			AngularVelocity = angularVelocity;
			_haveLastCentreOfMass = false;
		}
		
		/// <summary>
		/// The first call after a shift or a clean-up only records where the centre of mass is; the velocity
		/// is kept until a second position gives a step to measure.
		/// </summary>
		public void Update(IThreadedGameObject gameObject, Vector3 localCentreOfMass, Vector3 angularVelocity)
		{
			_rotation = gameObject.SafeRotation;
			Vector3 centreOfMass = Transforms.LocalToGlobal(localCentreOfMass, gameObject.SafePosition, gameObject.SafeRotation);
			float dt = Time.fixedDeltaTime;
			if (_haveLastCentreOfMass && dt > 0f)
			{
				VelocityVector = (centreOfMass - _lastCentreOfMass) / dt;
			}
			_lastCentreOfMass = centreOfMass;
			_haveLastCentreOfMass = true;
			AngularVelocity = angularVelocity;
		}
		
		/// <summary>
		/// The frame's origin moved, so the last centre of mass is no longer comparable.
		/// </summary>
		public void Shifted()
		{
			_haveLastCentreOfMass = false;
		}
		
		public void CleanUp()
		{
			VelocityVector = Vector3.zero;
			AngularVelocity = Vector3.zero;
			_haveLastCentreOfMass = false;
		}
	}
}
