// Replacement for the framework's SubObjectReference, written from its callers.
using SeltaVel.Core.Id;
using UnityEngine;

namespace SeltaVel.Modding.Types.Helpful
{
	/// <summary>
	/// A sub-object an item carries: which object definition, where it sits on the block, how it is
	/// turned and whether it takes the block's paint.
	/// </summary>
	public class SubObjectReference
	{
		public ReferenceToComponentId ObjectReference { get; set; } = new ReferenceToComponentId();

		public Vector3 LocalPosition { get; set; }

		public Quaternion LocalRotation { get; set; } = Quaternion.identity;

		public bool PaintWithBlock { get; set; }

		/// <summary>
		/// Shown only where decorations are drawn (not in the plainest level of detail).
		/// </summary>
		public bool DecorativeOnly { get; set; }

		public SubObjectReference Copy()
		{
			return new SubObjectReference
			{
				ObjectReference = ObjectReference == null ? new ReferenceToComponentId() : ObjectReference.Copy(),
				LocalPosition = LocalPosition,
				LocalRotation = LocalRotation,
				PaintWithBlock = PaintWithBlock,
				DecorativeOnly = DecorativeOnly
			};
		}
	}
}
