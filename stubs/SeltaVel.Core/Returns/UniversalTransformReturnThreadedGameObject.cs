// Replacement for the framework's UniversalTransformReturnThreadedGameObject (the universe position and rotation of a threaded scene object, such as a construct giving its own orders), written from its callers.
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Returns.UniversalTransforms;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;

namespace SeltaVel.Core.Returns
{
	public class UniversalTransformReturnThreadedGameObject : UniversalTransformReturnAbstract
	{
		private readonly IThreadedGameObject _object;

		public UniversalTransformReturnThreadedGameObject(IThreadedGameObject threadedGameObject)
		{
			_object = threadedGameObject;
		}

		public override ForceOrderType OrderType { get; } = ForceOrderType.NoPreference;

		public override UniversalTransform UniversalTransform => Valid ? _object.GlobalPosition.GetCoord() : default;

		/// <summary>Valid while the object has a place in the universe.</summary>
		public override bool Valid => _object != null && _object.GlobalPosition != null;

		public override Quaternion GetRotationInFrame(UniversalFrame frame)
		{
			return frame.UniversalRotationToFrameRotation(UniversalTransform.UniversalRotation);
		}

		public override bool IsRelativeTo(object obj)
		{
			return obj == _object;
		}
	}
}
