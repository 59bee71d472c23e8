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

		public Vector3 MainThreadPosition => myTransform != null ? myTransform.position : SafePosition;

		public Quaternion MainThreadRotation => myTransform != null ? myTransform.rotation : SafeRotation;

		public Vector3d PositionUsingUniversalPosition => GlobalPosition != null ? GlobalPosition.GetCoord().UniversalPosition : (Vector3d)SafePosition;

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
