// Replacement for the framework's IPositionAndRotationReturn (gives a position and a rotation while it is valid), written from its callers and implementers.
using UnityEngine;

namespace SeltaVel.Core.Returns
{
	public interface IPositionAndRotationReturn : IPositionReturn
	{
		Quaternion Rotation { get; }
	}
}
