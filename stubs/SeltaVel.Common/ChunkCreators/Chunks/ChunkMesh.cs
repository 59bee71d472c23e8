// Replacement for the framework's ChunkMesh, written from its callers.
using System.Collections.Generic;
using SeltaVel.Common.ChunkControls;
using SeltaVel.Common.Modules;
using UnityEngine;

namespace SeltaVel.Common.ChunkCreators.Chunks
{
	/// <summary>
	/// The merged mesh of one material of a construct, drawn at the detail its camera distance calls for.
	/// </summary>
	public class ChunkMesh
	{
		public ChunkMesh(IChunkControls controls, object parent, CamDistance camDistance, int materialRuntimeId)
		{
			Controls = controls;
			Parent = parent;
			CamDistance = camDistance;
			MaterialRuntimeId = materialRuntimeId;
		}

		public IChunkControls Controls { get; private set; }

		public object Parent { get; private set; }

		public CamDistance CamDistance { get; private set; }

		public int MaterialRuntimeId { get; private set; }

		public int PartCount { get; set; }

		/// <summary>
		/// The material the chunk is drawn with, given by its runtime id.
		/// </summary>
		public int Type
		{
			get
			{
				return MaterialRuntimeId;
			}
		}

		public Material Material { get; set; }

		public Material GetMaterial()
		{
			return Material;
		}

		public List<object> Blocks { get; } = new List<object>();

		public void AddBlock(object block)
		{
			if (block != null && !Blocks.Contains(block))
			{
				Blocks.Add(block);
			}
		}

		public bool RemoveBlock(object block)
		{
			return Blocks.Remove(block);
		}
	}
}
