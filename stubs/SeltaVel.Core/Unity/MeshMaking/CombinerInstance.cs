// Replacement for the framework's CombinerInstance (one mesh placed and coloured for combining into another), written from its callers.
using SeltaVel.Core.AssetReadWrite.Obj;
using UnityEngine;

namespace SeltaVel.Core.Unity.MeshMaking
{
	public class CombinerInstance
	{
		public CombinerInstance(ISafeMesh mesh, Matrix4x4 transform)
		{
			Mesh = mesh?.GetMesh();
			Transform = transform;
		}

		public CombinerInstance(ISafeMesh mesh, Matrix4x4 transform, Color color) : this(mesh, transform)
		{
			Color = color;
		}

		public Mesh Mesh { get; }

		public Matrix4x4 Transform { get; }

		/// <summary>The colour painted on the mesh's vertices; none keeps the mesh's own colours.</summary>
		public Color? Color { get; }
	}
}
