// Replacement for the framework's ISafeMesh (a mesh that may not be made yet, read safely), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.AssetReadWrite.Obj
{
	public interface ISafeMesh
	{
		/// <summary>True when there is a mesh with vertices to draw.</summary>
		bool HasMesh { get; }

		int VertCount { get; }

		Vector3[] vertices { get; }

		Mesh GetMesh();
	}
}
