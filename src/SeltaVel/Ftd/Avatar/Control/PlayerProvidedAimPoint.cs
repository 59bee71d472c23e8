/*
 * An aim point picked by a player, either fixed in world space or pinned to a local position on a
 * construct so that it moves with that construct. For a pinned point, GetGameWorldPosition
 * converts the local position on every call and caches the result. After the construct is
 * destroyed, the cached position keeps being returned and GetVelocity gives zero.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Control
{
	public class PlayerProvidedAimPoint
	{
		public bool IsBasedOnAConstruct
		{
			get
			{
				return this.Construct != null;
			}
		}

		public PlayerProvidedAimPoint(IAllConstructBlock construct, Vector3 localPositionInConstruct)
		{
			this.Construct = construct;
			this.LocalPositionInConstruct = localPositionInConstruct;
			this._creationTime = Time.time;
		}
		private float _creationTime;
		private Vector3 _lastGlobalPosition;

		public bool IsValid
		{
            get
            {
                // Unpinned points are always valid; pinned ones stay valid until their construct
                // is destroyed.
                return this.Construct == null || !this.Construct.Destroyed;
            }
		}

		public float TimeSinceCreation
		{
			get
			{
				return Time.time - this._creationTime;
			}
		}

		public Vector3 GetVelocity()
		{
			if (this.Construct != null && !this.Construct.Destroyed)
			{
				return this.Construct.iMain.PartPhysicsRestricted.iVelocities.VelocityVector;
			}
			return Vector3.zero;
		}

		public IAllConstructBlock Construct { get; private set; }

		public Vector3 LocalPositionInConstruct { get; private set; }

		public PlayerProvidedAimPoint(Vector3 globalPosition)
		{
			// With no construct, the world position is stored in LocalPositionInConstruct and
			// GetGameWorldPosition returns it unchanged.
			this.LocalPositionInConstruct = globalPosition;
			this._creationTime = Time.time;
		}
		public Vector3 GetGameWorldPosition()
		{
			if (this.Construct != null)
			{
				if (!this.Construct.Destroyed)
				{
					this._lastGlobalPosition = this.Construct.AllBasicsRestricted.LocalToGlobal(this.LocalPositionInConstruct);
				}
			}
			else
			{
				this._lastGlobalPosition = this.LocalPositionInConstruct;
			}
			// If the construct was already destroyed before the first call, this is still the
			// default zero vector.
			return this._lastGlobalPosition;
		}
	}
}
