// Replacement for the framework's DummyThreadedGameObject (a threaded game object with no scene object behind it, whose pose is kept in fields), written from its callers.
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.iGameObjects.ThreadAccessors
{
	public class DummyThreadedGameObject : IThreadedGameObject, ITransformer, ISettablePositionAndRotation, IPositionAndRotation, ILocalsToGlobals
	{
		Vector3 _position;
		Quaternion _rotation = Quaternion.identity;
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;

		public string Name { get; private set; }

		/// <summary>The pose itself; every position and rotation accessor reads and writes through these.</summary>
		public virtual Vector3 THE_POSITION
		{
			get { return _position; }
			set { _position = value; }
		}

		public virtual Quaternion THE_ROTATION
		{
			get { return _rotation; }
			set { _rotation = value; }
		}

		/// <summary>There is no scene object, so no transform.</summary>
		public Transform myTransform => null;

		public Rigidbody Rigidbody => null;

		public IGlobalPosition GlobalPosition { get; private set; }

		/// <summary>Keeps the global position it is given, cleaning up the old one.</summary>
		public void SetFrame(IGlobalPosition globalPosition)
		{
			GlobalPosition?.CleanUp();
			GlobalPosition = globalPosition;
		}

		public Vector3 SafePosition => THE_POSITION;

		public Quaternion SafeRotation => THE_ROTATION;

		public Vector3 FastPosition => THE_POSITION;

		public Vector3 MainThreadPosition
		{
			get { return THE_POSITION; }
			set { THE_POSITION = value; }
		}

		public Quaternion MainThreadRotation
		{
			get { return THE_ROTATION; }
			set { THE_ROTATION = value; }
		}

		public virtual Vector3 SafeLocalPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public virtual Quaternion SafeLocalRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public virtual Vector3 MainThreadLocalPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public virtual Quaternion MainThreadLocalRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Vector3 SafeForward => THE_ROTATION * Vector3.forward;

		public Vector3 SafeUp => THE_ROTATION * Vector3.up;

		public Vector3 SafeRight => THE_ROTATION * Vector3.right;

		public Vector3 SafeEulerAngles => THE_ROTATION.eulerAngles;

		public Vector3 MainThreadForward => SafeForward;

		/// <summary>Nothing moves it but its own setters, so it has no velocity.</summary>
		public Vector3 SafeVelocity => Vector3.zero;

		public void SetName(string name)
		{
			Name = name;
		}

		public virtual void DestroyYourself()
		{
		}

		/// <summary>The fields are the cache, so there is nothing to copy.</summary>
		public void Cache()
		{
		}

		public void PositionUsingUniversalPosition(Vector3d universalPosition, Quaternion universalRotation)
		{
			THE_POSITION = (Vector3)universalPosition;
			THE_ROTATION = universalRotation;
		}

		public void AnyThreadPositionSet(Vector3 position)
		{
			THE_POSITION = position;
		}

		public void AnyThreadRotationSet(Quaternion rotation)
		{
			THE_ROTATION = rotation;
		}

		/// <summary>Moves the object by the step from currentPosition (where the caller found it) to newPosition.</summary>
		public void RequestPositionShift(Vector3 newPosition, Vector3 currentPosition)
		{
			THE_POSITION = THE_POSITION + (newPosition - currentPosition);
		}

		/// <summary>Rotates by the given Euler angles in the object's own frame, or in the world's.</summary>
		public void MainThreadRotate(int i, float f, int i2, Space self)
		{
			Quaternion step = Quaternion.Euler(i, f, i2);
			THE_ROTATION = self == Space.Self ? THE_ROTATION * step : step * THE_ROTATION;
		}

		public void MainThreadMoveRigidbody(Vector3 position)
		{
			THE_POSITION = position;
		}

		public void MainThreadRotateRigidbody(Quaternion rotation)
		{
			THE_ROTATION = rotation;
		}

		public Vector3 SafeLocalToGlobal(Vector3 local)
		{
			return THE_POSITION + THE_ROTATION * local;
		}

		public Vector3 SafeGlobalToLocal(Vector3 global)
		{
			return Quaternion.Inverse(THE_ROTATION) * (global - THE_POSITION);
		}

		public Vector3 SafeLocalDirectionToGlobalDirection(Vector3 local)
		{
			return THE_ROTATION * local;
		}

		public Vector3 SafeGlobalDirectionToLocalDirection(Vector3 global)
		{
			return Quaternion.Inverse(THE_ROTATION) * global;
		}

		public Quaternion SafeLocalRotationToGlobalRotation(Quaternion local)
		{
			return THE_ROTATION * local;
		}

		public Quaternion SafeGlobalRotationToLocalRotation(Quaternion global)
		{
			return Quaternion.Inverse(THE_ROTATION) * global;
		}
	}
}
