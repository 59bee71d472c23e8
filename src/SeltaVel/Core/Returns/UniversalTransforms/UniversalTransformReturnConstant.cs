using SeltaVel.Core.Enumerations;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.Returns.UniversalTransforms
{
	/// <summary>
	/// A fixed position and rotation in the universe, such as a waypoint; it never moves and is always valid. As an
	/// order's point it has no preference (it follows no fleet), so a fleet's order to it is saved as a point.
	/// </summary>
	public class UniversalTransformReturnConstant : UniversalTransformReturnAbstract
	{
		public override ForceOrderType OrderType { get; } = ForceOrderType.NoPreference;
		[JsonProperty]
		private UniversalTransform _universalTransform;
		[JsonConstructor]
		public UniversalTransformReturnConstant()
		{
		}
		public UniversalTransformReturnConstant(UniversalTransform universalTransform)
		{
			_universalTransform = universalTransform;
		}

		public override UniversalTransform UniversalTransform => _universalTransform;

		public override bool Valid => true;

		public override Quaternion GetRotationInFrame(UniversalFrame frame)
		{
			return frame.UniversalRotationToFrameRotation(_universalTransform.UniversalRotation);
		}
		public override bool IsRelativeTo(object obj)
		{
			return false;
		}
	}
}
