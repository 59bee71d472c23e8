// Replacement for the framework's PositionAndRotationReturnUniverseReturnMainframe (a universe position seen in the main frame, with no rotation), written from its callers.
using SeltaVel.Core.Returns.UniversePositions;
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.Core.Returns.PositionAndRotation
{
	public class PositionAndRotationReturnUniverseReturnMainframe : IPositionAndRotationReturn
	{
		IUniversePositionReturn _universePosition;

		public PositionAndRotationReturnUniverseReturnMainframe(IUniversePositionReturn universePosition)
		{
			_universePosition = universePosition;
		}

		public bool Valid => _universePosition != null && _universePosition.Valid;

		/// <summary>The universe position in the main frame's positions.</summary>
		public Vector3 Position => Valid ? PlanetList.MainFrame.UniversalPositionToFramePosition(_universePosition.Position) : Vector3.zero;

		public Quaternion Rotation => Quaternion.identity;

		public void CleanUp()
		{
			_universePosition = null;
		}
	}
}
