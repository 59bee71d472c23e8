// Replacement for the framework's MeshInfo (one mesh to draw in a mesh maker: its material, colour, placement and how long it lasts), written from its callers.
using SeltaVel.Common.ChunkControls;
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns.Colors;
using UnityEngine;

namespace SeltaVel.Core.Unity.MeshMaking
{
	public class MeshInfo
	{
		public MeshInfo(ComponentId materialId, IChunkControlsRestricted chunkControls)
		{
			MaterialId = materialId;
			ChunkControls = chunkControls;
		}

		public ComponentId MaterialId { get; }

		public IChunkControlsRestricted ChunkControls { get; }

		public ISafeMesh Mesh { get; set; }

		public ColorReturnAbstract Color { get; set; }

		/// <summary>Seconds the mesh stays in a mesh maker after it was last added.</summary>
		public float TimeOutDelay { get; set; } = 1f;

		public IRenderableInMeshMaker ObjToRender { get; set; }

		public Vector3 AdjScale { get; set; } = Vector3.one;

		/// <summary>Where the mesh goes: in the mesh maker's own space, or in world space when AdjIsWorld.</summary>
		public Vector3 AdjPosition { get; private set; }

		public Quaternion AdjRotation { get; private set; } = Quaternion.identity;

		public bool AdjIsWorld { get; private set; }

		/// <summary>Places the mesh at the position and rotation, given in world space when global, else in the mesh maker's space.</summary>
		public void SetAdjPosAndRot(Vector3 position, Quaternion rotation, bool global)
		{
			AdjPosition = position;
			AdjRotation = rotation;
			AdjIsWorld = global;
		}

		public void SetAdjPosAndRotToZero()
		{
			SetAdjPosAndRot(Vector3.zero, Quaternion.identity, false);
		}

		/// <summary>
		/// Places the mesh where the rendered object is, seen from a frame at the position (and, when projectLocally, the
		/// rotation) given in the object's own space; the mesh keeps no rotation of its own.
		/// </summary>
		public void SetAdjPosAndRotLocalFrame(Vector3 framePosition, Quaternion frameRotation, bool projectLocally = false)
		{
			Vector3 offset = ObjToRender == null ? Vector3.zero : ObjToRender.LocalPosition - framePosition;
			SetAdjPosAndRot(projectLocally ? Quaternion.Inverse(frameRotation) * offset : offset, Quaternion.identity, false);
		}

		/// <summary>As SetAdjPosAndRotLocalFrame, and the mesh turned as the object is turned in that frame.</summary>
		public void SetAdjPosAndRotLocalFrameWithOrientation(Vector3 framePosition, Quaternion frameRotation, bool projectLocally = false)
		{
			Vector3 offset = ObjToRender == null ? Vector3.zero : ObjToRender.LocalPosition - framePosition;
			Quaternion rotation = ObjToRender == null ? Quaternion.identity : ObjToRender.LocalRotation;
			if (projectLocally)
			{
				Quaternion inverse = Quaternion.Inverse(frameRotation);
				offset = inverse * offset;
				rotation = inverse * rotation;
			}
			SetAdjPosAndRot(offset, rotation, false);
		}
	}
}
