// Replacement for the framework's GlobalPositionFromTransform (the global position of a scene transform), written from its callers.
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation.Positioning
{
	public class GlobalPositionFromTransform : GlobalPositionBase
	{
		readonly Transform _transform;

		public GlobalPositionFromTransform(UniversalFrame frame, Transform transform)
			: base(frame)
		{
			_transform = transform;
		}

		public override Vector3 Position
		{
			get { return _transform.position; }
			set { _transform.position = value; }
		}

		public override Quaternion Rotation
		{
			get { return _transform.rotation; }
			set { _transform.rotation = value; }
		}
	}
}
