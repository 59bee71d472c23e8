using SeltaVel.Core.Enumerations;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.Returns.UniversalTransforms
{
	/// <summary>
	/// Base for the things that give a position and rotation in the universe for as long as they
	/// are valid, such as a fleet to follow.
	/// </summary>
	public abstract class UniversalTransformReturnAbstract : IUniversalTransformReturn
	{
		public abstract ForceOrderType OrderType { get; }

		public abstract UniversalTransform UniversalTransform { get; }

		public abstract bool Valid { get; }

		public abstract Quaternion GetRotationInFrame(UniversalFrame frame);

		public abstract bool IsRelativeTo(object obj);
	}
}
