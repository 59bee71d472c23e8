// Replacement for the framework's IAltitudeFinder, written from its callers.
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using UnityEngine;

namespace SeltaVel.Pathfinding.Grids
{
	/// <summary>
	/// Finds the height of the terrain at a position, in a frame or (with no frame) in universal
	/// coordinates.
	/// </summary>
	public interface IAltitudeFinder
	{
		float FindAltitudeOfTerrain(UniversalFrame frame, Vector3 position);
	}
}
