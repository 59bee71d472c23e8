// Replacement for the framework's IChunks, written from its callers.
using System.Collections.Generic;
using SeltaVel.Constructs.Modules.Main.ChunkControls;
using UnityEngine;

namespace SeltaVel.Common.ChunkCreators
{
	/// <summary>
	/// A construct's chunk meshes module.
	/// </summary>
	public interface IChunks : IChunksRestricted
	{
		int VertexCount { get; }
		void UpdateAll();
		void UpdateAllLimits(Limits x, Limits y, Limits z);
		List<MeshFilter> GetAllFilters();
	}
}
