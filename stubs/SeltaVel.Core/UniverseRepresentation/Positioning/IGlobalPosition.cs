// Replacement for the framework's IGlobalPosition (something that has a position in a frame and in the universe), written from its callers.
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
	public interface IGlobalPosition
	{
		/// <summary>Position in the game scene.</summary>
		Vector3 Position { get; }

		Quaternion Rotation { get; }

		/// <summary>Position and rotation in the universe.</summary>
		UniversalTransform GetCoord();

		Vector3d PositionUsingUniversalPosition { get; }

		void CleanUp();
	}
}
