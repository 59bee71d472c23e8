using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	/// <summary>
	/// The fuses set on one shell in flight. Each fuse has a Use flag and its trigger value; the
	/// firing piece switches them on after the shell is activated, and Reset switches all off.
	/// </summary>
	public class ProjectileFusing
	{
		public bool UseTimeDelay;

		/// <summary>Seconds of flight after which the shell detonates.</summary>
		public float TimeDelay;

		public bool UseLowAltitude;

		/// <summary>The shell detonates once below this altitude.</summary>
		public float LowAltitude;

		public bool UseHighAltitude;

		/// <summary>The shell detonates once above this altitude.</summary>
		public float HighAltitude;

		public bool UseInertial;

		/// <summary>Change of heading, in degrees, over one impact that sets the fuse off.</summary>
		public float InertialAngle;

		public bool UsePenetrationDepth;

		/// <summary>Metres travelled inside blocks after which the shell detonates.</summary>
		public float PenetrationDepth;

		public bool UseTimeFromFirstSurface;

		/// <summary>Seconds after the first surface hit at which the shell detonates.</summary>
		public float TimeFromFirstSurfaceDelay;

		/// <summary>
		/// The construct of the last block the shell struck; a fuse that fires after the shell has
		/// left the block applies its EMP there.
		/// </summary>
		public IAllConstructBlock LastBlockHit;

		public void Reset()
		{
			UseTimeDelay = false;
			TimeDelay = 0f;
			UseLowAltitude = false;
			LowAltitude = 0f;
			UseHighAltitude = false;
			HighAltitude = 0f;
			UseInertial = false;
			InertialAngle = 0f;
			UsePenetrationDepth = false;
			PenetrationDepth = 0f;
			UseTimeFromFirstSurface = false;
			TimeFromFirstSurfaceDelay = 0f;
			LastBlockHit = null;
		}

		/// <summary>
		/// True when a time or altitude fuse fired during the last step; the explosion point is
		/// then moved back along the step to where the fuse condition was first met.
		/// timeSinceFirstSurface is negative while no surface has been hit.
		/// </summary>
		public bool TryInterpolateExplosionPosition(Vector3 position, Vector3 velocity, float timeSinceFirstSurface, float flightTime, out Vector3 explosionPosition)
		{
			explosionPosition = position;
			float late = -1f;
			if (UseTimeDelay && flightTime >= TimeDelay)
			{
				late = Mathf.Max(late, flightTime - TimeDelay);
			}
			if (UseTimeFromFirstSurface && timeSinceFirstSurface >= 0f && timeSinceFirstSurface >= TimeFromFirstSurfaceDelay)
			{
				late = Mathf.Max(late, timeSinceFirstSurface - TimeFromFirstSurfaceDelay);
			}
			// Altitude fuses: the time since the altitude was crossed follows from the vertical
			// speed.
			if (UseHighAltitude && position.y > HighAltitude)
			{
				late = Mathf.Max(late, velocity.y > 0f ? (position.y - HighAltitude) / velocity.y : 0f);
			}
			if (UseLowAltitude && position.y < LowAltitude)
			{
				late = Mathf.Max(late, velocity.y < 0f ? (position.y - LowAltitude) / velocity.y : 0f);
			}
			if (late < 0f)
			{
				return false;
			}
			// No further back than one physics step, the furthest the shell can have moved since
			// the last check.
			late = Mathf.Min(late, GameTimer.Instance.FixedDeltaTimeCache);
			explosionPosition = position - velocity * late;
			return true;
		}
	}
}
