// Replacement for the framework's ThreadedGameObject (a behaviour whose position and rotation are cached for other threads and known globally), written from its callers and subclasses.
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public class ThreadedGameObject : MonoBehaviour, IThreadedGameObject
	{
		/// <summary>The object's transform, kept so that it need not be looked up.</summary>
		public Transform myTransform;

		public Rigidbody Rigidbody { get; protected set; }

		public IGlobalPosition GlobalPosition { get; private set; }

		public Vector3 SafePosition { get; private set; }

		public Quaternion SafeRotation { get; private set; } = Quaternion.identity;

		/// <summary>The position read or set live; only for the main thread. Setting also refreshes the cache.</summary>
		public Vector3 MainThreadPosition
		{
			get { return myTransform != null ? myTransform.position : SafePosition; }
			set
			{
				if (myTransform != null)
				{
					myTransform.position = value;
				}
				SafePosition = value;
			}
		}

		public Quaternion MainThreadRotation
		{
			get { return myTransform != null ? myTransform.rotation : SafeRotation; }
			set
			{
				if (myTransform != null)
				{
					myTransform.rotation = value;
				}
				SafeRotation = value;
			}
		}

		/// <summary>Places the object at a position and rotation in the universe, through its global position when it has one.</summary>
		public void PositionUsingUniversalPosition(Vector3d universalPosition, Quaternion universalRotation)
		{
			if (GlobalPosition != null)
			{
				GlobalPosition.PositionUsingUniversalPosition(universalPosition, universalRotation);
				Cache();
				return;
			}
			MainThreadPosition = (Vector3)universalPosition;
			MainThreadRotation = universalRotation;
		}

		/// <summary>True when the cache must be refreshed each frame (things that move).</summary>
		public virtual bool MustUpdateCacheEachFrame => true;

		/// <summary>True while the object has not been destroyed and is active in the scene.</summary>
		public bool Exists => this != null && gameObject.activeInHierarchy;

		public virtual void Awake()
		{
			myTransform = transform;
			Cache();
		}

		public virtual void LateUpdate()
		{
			if (MustUpdateCacheEachFrame)
			{
				Cache();
			}
		}

		public virtual void OnDisable()
		{
		}

		public virtual void OnDestroy()
		{
			GlobalPosition?.CleanUp();
			GlobalPosition = null;
		}

		public void Cache()
		{
			if (myTransform == null)
			{
				return;
			}
			SafePosition = myTransform.position;
			SafeRotation = myTransform.rotation;
		}

		/// <summary>Sets how the object is placed in the universe.</summary>
		public void SetFrame(IGlobalPosition globalPosition)
		{
			GlobalPosition?.CleanUp();
			GlobalPosition = globalPosition;
		}

		public Quaternion SafeGlobalRotationToLocalRotation(Quaternion global)
		{
			return Quaternion.Inverse(SafeRotation) * global;
		}

		public virtual void DestroyYourself()
		{
			Destroy(gameObject);
		}
	}
}
