// Replacement for the framework's PermanentGlobalPosition (a position fixed in the universe), written from its callers.
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
	public class PermanentGlobalPosition : GlobalPositionBase
	{
		Vector3d _universalPosition;
		Quaternion _universalRotation;

		/// <summary>A position given in the frame's scene coordinates now, kept in universe coordinates.</summary>
		public PermanentGlobalPosition(UniversalFrame frame, Vector3 position, Quaternion rotation)
			: base(frame)
		{
			_universalPosition = frame.FramePositionToUniversalPosition(position);
			_universalRotation = frame.FrameRotationToUniversalRotation(rotation);
		}

		public PermanentGlobalPosition(UniversalFrame frame, Vector3d universalPosition, Quaternion universalRotation)
			: base(frame)
		{
			_universalPosition = universalPosition;
			_universalRotation = universalRotation;
		}

		public override Vector3 Position
		{
			get { return Frame.UniversalPositionToFramePosition(_universalPosition); }
			set { _universalPosition = Frame.FramePositionToUniversalPosition(value); }
		}

		public override Quaternion Rotation
		{
			get { return Frame.UniversalRotationToFrameRotation(_universalRotation); }
			set { _universalRotation = Frame.FrameRotationToUniversalRotation(value); }
		}

		public override UniversalTransform GetCoord()
		{
			return new UniversalTransform(_universalPosition, _universalRotation);
		}
	}
}
