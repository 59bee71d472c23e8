// Replacement for the framework's ConstructableMeshMergerCommon, written from its callers.
using System.Collections.Generic;
using SeltaVel.Common.ChunkControls;
using SeltaVel.Common.ChunkCreators.Chunks;
using SeltaVel.Common.Modules;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Constructs.Modules.Main.ChunkControls;
using UnityEngine;

namespace SeltaVel.Common.ChunkCreators
{
	/// <summary>
	/// A construct's chunk meshes: the things it draws, grouped into one chunk mesh for each
	/// material, with the chunks that changed built again in the late update.
	/// </summary>
	public abstract class ConstructableMeshMergerCommon<TConstruct, TBlock, TBlockPart> : AbstractAllConstructModule<TConstruct, TBlock, TBlockPart>, IChunks
	{
		private readonly Dictionary<int, ChunkMesh> _chunks = new Dictionary<int, ChunkMesh>();
		private readonly Dictionary<IRenderableInChunk, int> _materials = new Dictionary<IRenderableInChunk, int>();
		private readonly HashSet<ChunkMesh> _dirty = new HashSet<ChunkMesh>();
		private readonly List<MeshFilter> _filters = new List<MeshFilter>();

		protected ConstructableMeshMergerCommon(TConstruct construct) : base(construct)
		{
		}

		protected abstract IEnumerable<IRenderableInChunk> GetAllRenderables();

		protected abstract CamDistance GetCamDistance();

		protected abstract IChunkControls GetController();

		protected abstract Vector3 GetScale();

		/// <summary>
		/// No vertices are made here, as nothing is drawn.
		/// </summary>
		public int VertexCount
		{
			get
			{
				return 0;
			}
		}

		public List<MeshFilter> GetAllFilters()
		{
			return new List<MeshFilter>(_filters);
		}

		public void RenderableAdded(IRenderableInChunk renderable)
		{
			int material;
			_materials.TryGetValue(renderable, out material);
			Place(renderable, material);
		}

		protected void RenderableRemoved(IRenderableInChunk renderable, Removed removeType)
		{
			if (renderable.ChunkStuff != null && renderable.ChunkStuff.CM != null)
			{
				_dirty.Add(renderable.ChunkStuff.CM);
				renderable.ChunkStuff.CM.RemoveBlock(renderable);
				renderable.ChunkStuff.CM = null;
			}
			_materials.Remove(renderable);
		}

		public void BlockChangedChunkType(IRenderableInChunk renderable, int materialRuntimeId)
		{
			RenderableRemoved(renderable, Removed.Moved);
			Place(renderable, materialRuntimeId);
		}

		private void Place(IRenderableInChunk renderable, int materialRuntimeId)
		{
			_materials[renderable] = materialRuntimeId;
			ChunkMesh chunk;
			if (!_chunks.TryGetValue(materialRuntimeId, out chunk))
			{
				chunk = new ChunkMesh(GetController(), this, GetCamDistance(), materialRuntimeId);
				_chunks[materialRuntimeId] = chunk;
			}
			chunk.AddBlock(renderable);
			if (renderable.ChunkStuff != null)
			{
				renderable.ChunkStuff.CM = chunk;
			}
			_dirty.Add(chunk);
		}

		/// <summary>
		/// Puts every renderable into its chunk again.
		/// </summary>
		public void UpdateAll()
		{
			foreach (ChunkMesh chunk in _chunks.Values)
			{
				chunk.Blocks.Clear();
			}
			foreach (IRenderableInChunk renderable in GetAllRenderables())
			{
				RenderableAdded(renderable);
			}
		}

		public void UpdateAllLimits(Limits x, Limits y, Limits z)
		{
			foreach (ChunkMesh chunk in _chunks.Values)
			{
				_dirty.Add(chunk);
			}
		}

		/// <summary>
		/// Builds again the chunks that changed: their blocks are marked drawn as they are now.
		/// </summary>
		protected void LateUpdate()
		{
			if (_dirty.Count == 0)
			{
				return;
			}
			foreach (ChunkMesh chunk in _dirty)
			{
				foreach (object block in chunk.Blocks)
				{
					IRenderableInChunk renderable = block as IRenderableInChunk;
					if (renderable != null && renderable.ChunkStuff != null)
					{
						renderable.ChunkStuff.Redrawn();
					}
				}
			}
			_dirty.Clear();
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.FinalCleanUp)
			{
				_chunks.Clear();
				_materials.Clear();
				_dirty.Clear();
				_filters.Clear();
			}
		}
	}
}
