// Replacement for the framework's UniversalFrame (the floating origin: where the game scene sits in the universe), written from its callers.
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning.Frames
{
	public class UniversalFrame
	{
		/// <summary>Where the scene's origin is in the universe, and how the scene is turned.</summary>
		public UniversalTransform Coords { get; private set; }

		public UniversalFrame(UniversalTransform coords)
		{
			Coords = coords;
		}

		/// <summary>The planet the frame is on.</summary>
		public FramePlanetInfo PlanetInfo { get; } = new FramePlanetInfo();

		public Vector3d FramePositionToUniversalPosition(Vector3 framePosition)
		{
			return Coords.UniversalPosition + (Coords.UniversalRotation * framePosition);
		}

		public Vector3 UniversalPositionToFramePosition(Vector3d universalPosition)
		{
			Vector3d offset = universalPosition - Coords.UniversalPosition;
			return Quaternion.Inverse(Coords.UniversalRotation) * new Vector3((float)offset.x, (float)offset.y, (float)offset.z);
		}

		public Quaternion FrameRotationToUniversalRotation(Quaternion frameRotation)
		{
			return Coords.UniversalRotation * frameRotation;
		}

		public Quaternion UniversalRotationToFrameRotation(Quaternion universalRotation)
		{
			return Quaternion.Inverse(Coords.UniversalRotation) * universalRotation;
		}

		/// <summary>Moves the origin to new coordinates and tells everything that listens for frame shifts.</summary>
		public void MoveFrame(UniversalTransform newCoords)
		{
			UniversalTransform old = Coords;
			Coords = newCoords;
			GameEvents.TriggerFrameShift(this, newCoords, old, newCoords.UniversalPosition - old.UniversalPosition);
		}
	}
}
