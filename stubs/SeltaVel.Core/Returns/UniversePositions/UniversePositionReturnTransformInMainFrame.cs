// Replacement for the framework's UniversePositionReturnTransformInMainFrame (the universe position of a scene transform, through the main frame), written from its callers.
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.Core.Returns.UniversePositions
{
	public class UniversePositionReturnTransformInMainFrame : UniversePositionReturnAbstract
	{
		readonly Transform _transform;

		public UniversePositionReturnTransformInMainFrame(Transform transform)
		{
			_transform = transform;
		}

		public override Vector3d Position => PlanetList.MainFrame.FramePositionToUniversalPosition(_transform.position);

		public override bool Valid => _transform != null;
	}
}
