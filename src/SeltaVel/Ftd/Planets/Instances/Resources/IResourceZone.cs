/*
 * A resource zone exposing its map zone, global and safe positions, radius and squared radius,
 * immediate destruction, and Gather taking a factor and time value and returning a float.
 */
using SeltaVel.Core.UniverseRepresentation.Positioning;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.Resources
{
	public interface IResourceZone
	{
		MapResourceZone MapResourceZone { get; }
		void DestroyNow();
		IGlobalPosition GlobalPosition { get; }
		Vector3 SafePosition { get; }
		float RadiusSquared { get; }
		float Radius { get; }
		float Gather(float gatheringFactor, float t);
	}
}
