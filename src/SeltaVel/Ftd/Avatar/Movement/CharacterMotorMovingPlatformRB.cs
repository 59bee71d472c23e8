using System;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
	/// <summary>
	/// The moving construct (a sub-construct, or a construct the avatar is not latched to) the
	/// avatar is standing on, whose motion is added to the avatar's own.
	/// </summary>
	[Serializable]
	public class CharacterMotorMovingPlatformRB
	{
		[NonSerialized]
		public Transform platform;

		/// <summary>The last platform stood on, kept after stepping or jumping off it.</summary>
		[NonSerialized]
		public Transform lastPlatformHitCache;

		private Quaternion _lastRotation = Quaternion.identity;

		public void SetHitPlatform(Transform hitPlatform, Vector3 hitPoint, float distance)
		{
			if (platform != hitPlatform)
			{
				platform = hitPlatform;
				_lastRotation = hitPlatform.rotation;
			}
			lastPlatformHitCache = hitPlatform;
		}

		/// <summary>Standing on ground that does not move (terrain, a balloon, a latched construct).</summary>
		public void NonRigidbodyTargetHit()
		{
			platform = null;
			lastPlatformHitCache = null;
		}

		/// <summary>Nothing beneath: off the platform, though it is remembered.</summary>
		public void NoPlatformFound()
		{
			platform = null;
		}

		public bool OnPlatform()
		{
			return platform != null;
		}

		/// <summary>Velocity of the platform at the given point; zero off a platform.</summary>
		public Vector3 GetVelocityOfOurLocalFrame(Vector3 position)
		{
			if (platform == null)
			{
				return Vector3.zero;
			}
			Rigidbody body = platform.GetComponentInParent<Rigidbody>();
			return body != null ? body.GetPointVelocity(position) : Vector3.zero;
		}

		/// <summary>How far the platform turned since the last call.</summary>
		public Quaternion GetPlatformRotationChange()
		{
			if (platform == null)
			{
				return Quaternion.identity;
			}
			Quaternion change = platform.rotation * Quaternion.Inverse(_lastRotation);
			_lastRotation = platform.rotation;
			return change;
		}
	}
}
