// Replacement for the framework's ThreadedGameObject (a behaviour whose position and rotation are cached for other threads and known globally), written from its callers and subclasses.
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public class ThreadedGameObject : MonoBehaviour, IThreadedGameObject, ITransformer, ISettablePositionAndRotation, IPositionAndRotation, ILocalsToGlobals
	{
		/// <summary>The object's transform, kept so that it need not be looked up.</summary>
		public Transform myTransform { get; set; }

		readonly object _pendingSync = new object();
		bool _positionPending;
		Vector3 _pendingPosition;
		bool _rotationPending;
		Quaternion _pendingRotation;
		Vector3 _lastCachedPosition;
		bool _cachedOnce;

		public Rigidbody Rigidbody { get; protected set; }

		public IGlobalPosition GlobalPosition { get; private set; }

		public Vector3 SafePosition { get; private set; }

		public Quaternion SafeRotation { get; private set; } = Quaternion.identity;

		public Vector3 SafeLocalPosition { get; private set; }

		public Quaternion SafeLocalRotation { get; private set; } = Quaternion.identity;

		/// <summary>The body's velocity when it has one, else the movement between the last two caches over the frame time.</summary>
		public Vector3 SafeVelocity { get; private set; }

		public Vector3 SafeForward => SafeRotation * Vector3.forward;

		public Vector3 SafeUp => SafeRotation * Vector3.up;

		public Vector3 SafeRight => SafeRotation * Vector3.right;

		public Vector3 SafeEulerAngles => SafeRotation.eulerAngles;

		public Vector3 MainThreadForward => myTransform != null ? myTransform.forward : SafeForward;

		public Vector3 MainThreadLocalPosition
		{
			get { return myTransform != null ? myTransform.localPosition : SafeLocalPosition; }
			set
			{
				if (myTransform != null)
				{
					myTransform.localPosition = value;
				}
				SafeLocalPosition = value;
			}
		}

		public Quaternion MainThreadLocalRotation
		{
			get { return myTransform != null ? myTransform.localRotation : SafeLocalRotation; }
			set
			{
				if (myTransform != null)
				{
					myTransform.localRotation = value;
				}
				SafeLocalRotation = value;
			}
		}

		/// <summary>The quickest position to read from any thread: the cached one.</summary>
		public Vector3 FastPosition => SafePosition;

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

		/// <summary>Applies what other threads have set, then caches the pose for other threads (main thread only).</summary>
		public void Cache()
		{
			if (myTransform == null)
			{
				return;
			}
			lock (_pendingSync)
			{
				if (_positionPending)
				{
					myTransform.position = _pendingPosition;
					_positionPending = false;
				}
				if (_rotationPending)
				{
					myTransform.rotation = _pendingRotation;
					_rotationPending = false;
				}
			}
			SafePosition = myTransform.position;
			SafeRotation = myTransform.rotation;
			SafeLocalPosition = myTransform.localPosition;
			SafeLocalRotation = myTransform.localRotation;
			if (Rigidbody != null)
			{
				SafeVelocity = Rigidbody.velocity;
			}
			else if (_cachedOnce && Time.deltaTime > 0f)
			{
				SafeVelocity = (SafePosition - _lastCachedPosition) / Time.deltaTime;
			}
			_lastCachedPosition = SafePosition;
			_cachedOnce = true;
		}

		/// <summary>Sets the position from any thread; the transform follows at the next cache on the main thread.</summary>
		public void AnyThreadPositionSet(Vector3 position)
		{
			lock (_pendingSync)
			{
				_pendingPosition = position;
				_positionPending = true;
				SafePosition = position;
			}
		}

		public void AnyThreadRotationSet(Quaternion rotation)
		{
			lock (_pendingSync)
			{
				_pendingRotation = rotation;
				_rotationPending = true;
				SafeRotation = rotation;
			}
		}

		/// <summary>Moves the object by the step from currentPosition (where the caller found it) to newPosition.</summary>
		public void RequestPositionShift(Vector3 newPosition, Vector3 currentPosition)
		{
			lock (_pendingSync)
			{
				AnyThreadPositionSet(SafePosition + (newPosition - currentPosition));
			}
		}

		public Vector3 SafeLocalToGlobal(Vector3 local)
		{
			return SafePosition + SafeRotation * local;
		}

		public Vector3 SafeGlobalToLocal(Vector3 global)
		{
			return Quaternion.Inverse(SafeRotation) * (global - SafePosition);
		}

		public Vector3 SafeLocalDirectionToGlobalDirection(Vector3 local)
		{
			return SafeRotation * local;
		}

		public Vector3 SafeGlobalDirectionToLocalDirection(Vector3 global)
		{
			return Quaternion.Inverse(SafeRotation) * global;
		}

		public Quaternion SafeLocalRotationToGlobalRotation(Quaternion local)
		{
			return SafeRotation * local;
		}

		public void SetName(string name)
		{
			gameObject.name = name;
		}

		/// <summary>Sets how the object is placed in the universe; a linkable position is linked to this object's transform, and the cached position and rotation are read from the transform again, as its callers read them right after.</summary>
		public void SetFrame(IGlobalPosition globalPosition)
		{
			GlobalPosition?.CleanUp();
			GlobalPosition = globalPosition;
			GlobalPositionLinkableToTransform linkable = globalPosition as GlobalPositionLinkableToTransform;
			if (linkable != null)
			{
				linkable.LinkToTransform(transform);
			}
			SafePosition = transform.position;
			SafeRotation = transform.rotation;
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
