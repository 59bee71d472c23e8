// Replacement for the framework's IRotationReturn (gives a rotation while it is valid), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Returns.Interfaces
{
	public interface IRotationReturn
	{
		Quaternion Rotation { get; }

		bool Valid { get; }
	}
}
