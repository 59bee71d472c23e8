// Replacement for the framework's IRenderableInMeshMaker, written from its callers.
using UnityEngine;

namespace SeltaVel.Constructs.Blocks.Parts
{
	/// <summary>
	/// Something whose mesh a mesh maker places in its construct.
	/// </summary>
	public interface IRenderableInMeshMaker
	{
		Vector3 LocalPosition { get; }
		Quaternion LocalRotation { get; }
	}
}
