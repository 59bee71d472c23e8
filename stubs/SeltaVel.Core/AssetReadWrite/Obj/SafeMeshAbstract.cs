// Replacement for the framework's common base of its safe meshes (a mesh made on first use and destroyed with its holder), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.AssetReadWrite.Obj
{
	public abstract class SafeMeshAbstract : ISafeMesh
	{
		Mesh _mesh;

		/// <summary>False once the mesh has been destroyed.</summary>
		public bool IsValid { get; private set; } = true;

		public bool HasMesh => IsValid && _mesh != null && _mesh.vertexCount > 0;

		public int VertCount => _mesh == null ? 0 : _mesh.vertexCount;

		public Vector3[] vertices => _mesh == null ? new Vector3[0] : _mesh.vertices;

		/// <summary>The mesh, made empty the first time it is asked for.</summary>
		public Mesh GetMesh()
		{
			if (_mesh == null && IsValid)
			{
				_mesh = new Mesh();
			}
			return _mesh;
		}

		public void EmptyTheMesh()
		{
			if (_mesh != null)
			{
				_mesh.Clear();
			}
		}

		public void Destroy()
		{
			Destroy(0f);
		}

		/// <summary>Destroys the mesh after the delay (in seconds) and marks this as no longer valid.</summary>
		public void Destroy(float delay)
		{
			IsValid = false;
			if (_mesh != null)
			{
				Object.Destroy(_mesh, delay);
				_mesh = null;
			}
		}
	}
}
