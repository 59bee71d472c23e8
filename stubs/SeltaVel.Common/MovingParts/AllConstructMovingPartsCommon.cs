// Replacement for the framework's AllConstructMovingPartsCommon, written from its callers.
using System.Collections.Generic;
using SeltaVel.Common.ChunkCreators.Chunks;
using SeltaVel.Common.Modules;
using SeltaVel.Common.MovingParts.Axes.Parts;
using SeltaVel.Core.Timing;

namespace SeltaVel.Common.MovingParts
{
	/// <summary>
	/// The moving parts of a construct, kept in one chunk mesh for each material.
	/// </summary>
	public abstract class AllConstructMovingPartsCommon<TConstruct, TBlock, TBlockPart> : AbstractAllConstructModule<TConstruct, TBlock, TBlockPart>, IMovingParts
	{
		private readonly List<IMovingPart> _parts = new List<IMovingPart>();
		private readonly Dictionary<int, ChunkMesh> _meshes = new Dictionary<int, ChunkMesh>();

		protected AllConstructMovingPartsCommon(TConstruct construct) : base(construct)
		{
		}

		public int PartCount
		{
			get
			{
				return _parts.Count;
			}
		}

		protected abstract ChunkMesh CreateChunkMesh(int materialRunTimeId);

		/// <summary>
		/// Registers the part when its block becomes available to the construct, and unregisters it
		/// when the block is lost.
		/// </summary>
		public void RegUnRegPart(IMovingPart part, IBlockStateChange change)
		{
			if (change.IsAvailableToConstruct)
			{
				RegUnRegPart(part, true);
			}
			else if (change.IsLostToConstructOrConstructLost)
			{
				RegUnRegPart(part, false);
			}
		}

		private void RegUnRegPart(IMovingPart part, bool register)
		{
			if (part == null)
			{
				return;
			}
			if (register)
			{
				if (_parts.Contains(part))
				{
					return;
				}
				_parts.Add(part);
				ChunkMesh mesh;
				if (!_meshes.TryGetValue(part.MaterialRuntimeId, out mesh))
				{
					mesh = CreateChunkMesh(part.MaterialRuntimeId);
					_meshes[part.MaterialRuntimeId] = mesh;
				}
				if (mesh != null)
				{
					mesh.PartCount++;
				}
			}
			else if (_parts.Remove(part))
			{
				ChunkMesh mesh;
				if (_meshes.TryGetValue(part.MaterialRuntimeId, out mesh) && mesh != null)
				{
					mesh.PartCount--;
					if (mesh.PartCount <= 0)
					{
						_meshes.Remove(part.MaterialRuntimeId);
					}
				}
			}
		}

		/// <summary>
		/// Called each update; the parts are drawn by the meshes, which draw nothing here.
		/// </summary>
		protected void RunUpdate(bool shrinkMeshes, ISectorTimeStep dt)
		{
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase == CleanUpPhase.FinalCleanUp)
			{
				_parts.Clear();
				_meshes.Clear();
			}
		}
	}
}
