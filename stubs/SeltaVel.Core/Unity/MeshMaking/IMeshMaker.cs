// Replacement for the framework's IMeshMaker (draws many meshes as one on a transform), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Unity.MeshMaking
{
	public interface IMeshMaker
	{
		Transform MeshTransform { get; }

		Transform OriginTransform { get; }

		int MeshCount { get; }

		void Add(MeshInfo info);

		void RemoveOld();

		void UpdateIfNeeded();

		void CheckForColorChanges();

		void ClearAllMeshesOut();

		void TemporarilyDisable();
	}
}
