// Replacement for the framework's IGlobalPosition (something that has a position in a frame and in the universe), written from its callers.
using System;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
	public interface IGlobalPosition
	{
		/// <summary>Position in the game scene.</summary>
		Vector3 Position { get; set; }

		Quaternion Rotation { get; set; }

		/// <summary>Position and rotation in the universe.</summary>
		UniversalTransform GetCoord();

		/// <summary>Where a point given in game (scene) coordinates, with a rotation, is in the universe.</summary>
		UniversalTransform GetCoordOfGamePoint(Vector3 gamePoint, Quaternion gameRotation);

		/// <summary>Places the object at a position in the universe, keeping its rotation.</summary>
		void PositionUsingUniversalPosition(Vector3d universalPosition);

		/// <summary>Places the object at a position and rotation in the universe.</summary>
		void PositionUsingUniversalPosition(Vector3d universalPosition, Quaternion universalRotation);

		/// <summary>The frame the scene position is in.</summary>
		UniversalFrame GetFrame();

		/// <summary>Calls the action each time the frame's origin moves.</summary>
		void RegisterForOnShiftedEvent(Action onShifted);

		void UnregisterForOnShiftedEvent(Action onShifted);

		void CleanUp();
	}
}
