using SeltaVel.Blocks.Weapons;
using UnityEngine;

namespace SeltaVel.Common.Overlaps
{
	/// <summary>
	/// Turns an object (a turret's subconstruct) towards a wanted direction, step by step, without
	/// letting it pass through its parent.
	/// </summary>
	public interface IOverlapCheckManager<T>
	{
		bool IsClient { get; set; }

		/// <summary>Set to have the next move start again from the rest angles (0, 0).</summary>
		bool ResetNeeded { get; set; }

		float SpeedInDegreesPerSecond { get; set; }

		float CurrentAzimuth { get; }

		float CurrentElevation { get; }

		void RunDesiredWorldDirection(Vector3 desiredWorldDirection, T objectTransform, T parentTransform, WeaponFiringArc arc, float deltaTime);

		void DoTheMove(float azimuth, float elevation, Quaternion directionAsQuaternion, T objectTransform);
	}
}
