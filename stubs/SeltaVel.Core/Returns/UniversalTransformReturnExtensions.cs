// Replacement for the framework's helpers on IUniversalTransformReturn, written from their callers.
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using UnityEngine;

namespace SeltaVel.Core.Returns
{
	public static class UniversalTransformReturnExtensions
	{
		/// <summary>Where the point is in the game scene of the given frame.</summary>
		public static Vector3 GetGamespacePointOfOrderInThisFrame(this IUniversalTransformReturn point, UniversalFrame frame)
		{
			return frame.UniversalPositionToFramePosition(point.UniversalTransform.UniversalPosition);
		}
	}
}
