// Replacement for the framework's IUniversalTransformReturn (gives a position and rotation in the universe while it is valid), written from its callers.
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.Returns
{
	public interface IUniversalTransformReturn
	{
		UniversalTransform UniversalTransform { get; }

		bool Valid { get; }

		ForceOrderType OrderType { get; }

		Quaternion GetRotationInFrame(UniversalFrame frame);

		bool IsRelativeTo(object obj);
	}
}
