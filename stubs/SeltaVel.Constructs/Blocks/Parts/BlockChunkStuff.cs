// Replacement for the framework's BlockChunkStuff, written from its callers.
using SeltaVel.Common.ChunkCreators.Chunks;
using SeltaVel.Core.AssetReadWrite.Obj;
using UnityEngine;

namespace SeltaVel.Constructs.Blocks.Parts
{
	/// <summary>
	/// How one block is drawn in its construct's chunk mesh: its mesh, the offset, rotation and
	/// scale of the mesh from the block, and whether its chunk needs redrawing.
	/// </summary>
	public class BlockChunkStuff
	{
		private readonly IRenderableInChunk _owner;
		private Vector3 _localOffset;
		private Quaternion _additionalLocalRotation = Quaternion.identity;
		private Quaternion? _worldRotation;
		private Vector3 _axisOfRotation;
		private Quaternion _axisRotation = Quaternion.identity;

		public BlockChunkStuff(IRenderableInChunk owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// The mesh the block is drawn with.
		/// </summary>
		public ISafeMesh Mesh { get; private set; }

		/// <summary>
		/// The chunk mesh the block is in, if any.
		/// </summary>
		public ChunkMesh CM { get; set; }

		public Vector3 CMPos { get; private set; }

		public Quaternion CMRot { get; private set; } = Quaternion.identity;

		public Vector3 CMScale { get; set; } = Vector3.one;

		/// <summary>
		/// True while a mesh maker, not the chunk, draws the block.
		/// </summary>
		public bool RenderingElsewhere { get; private set; }

		/// <summary>
		/// True when the chunk the block is in must be built again.
		/// </summary>
		public bool NeedsRedraw { get; private set; }

		public void SetMesh(ISafeMesh mesh, bool redraw = true)
		{
			Mesh = mesh;
			RequestRedraw(redraw);
		}

		public void SetMeshLocalOffset(Vector3 offset, bool redraw)
		{
			_localOffset = offset;
			CalculateCMTransforms(Vector3.zero);
			RequestRedraw(redraw);
		}

		public void SetMeshLocalOffsetAndWorldRotation(Vector3 offset, Quaternion worldRotation, bool redraw)
		{
			_localOffset = offset;
			_worldRotation = worldRotation;
			CalculateCMTransforms(Vector3.zero);
			RequestRedraw(redraw);
		}

		public void SetMeshAdditionalLocalRotation(Quaternion rotation)
		{
			_additionalLocalRotation = rotation;
			CalculateCMTransforms(Vector3.zero);
			RequestRedraw(true);
		}

		public void SetMeshLocalOffsetAndAdditionalLocalRotation(Vector3 offset, Quaternion rotation, bool redraw = true)
		{
			_localOffset = offset;
			_additionalLocalRotation = rotation;
			CalculateCMTransforms(Vector3.zero);
			RequestRedraw(redraw);
		}

		/// <summary>
		/// The mesh turns about an axis through the block, from a start rotation about that axis.
		/// </summary>
		public void ConfigureForOffsetFromAxisOfRotation(Vector3 axis, Quaternion startRotation, bool redraw = false)
		{
			_axisOfRotation = axis;
			_axisRotation = startRotation;
			CalculateCMTransforms(Vector3.zero);
			RequestRedraw(redraw);
		}

		public void ConfigureForOffsetFromAxisOfRotation(Vector3 axis)
		{
			ConfigureForOffsetFromAxisOfRotation(axis, Quaternion.identity);
		}

		/// <summary>
		/// Works out where in the construct, and at what rotation, the mesh is drawn.
		/// </summary>
		public void CalculateCMTransforms(Vector3 extraOffset)
		{
			if (_owner == null)
			{
				return;
			}
			Quaternion rotation = _worldRotation ?? _owner.LocalRotation;
			rotation = rotation * _axisRotation * _additionalLocalRotation;
			CMRot = rotation;
			CMPos = _owner.LocalPosition + _owner.LocalRotation * (_localOffset + extraOffset);
		}

		public void RequestChunkColorOrVisibilityChange()
		{
			RequestRedraw(true);
		}

		public void RequestRedrawOfBlockInDifferentPositionOrOrientation()
		{
			CalculateCMTransforms(Vector3.zero);
			RequestRedraw(true);
		}

		public void InMeshMaker()
		{
			RenderingElsewhere = true;
			RequestRedraw(true);
		}

		public void NoLongerInMeshMaker()
		{
			RenderingElsewhere = false;
			RequestRedraw(true);
		}

		/// <summary>
		/// The chunk has been built again with the block as it is now.
		/// </summary>
		public void Redrawn()
		{
			NeedsRedraw = false;
		}

		public void Destroy()
		{
			if (CM != null)
			{
				CM.RemoveBlock(_owner);
				CM = null;
			}
			Mesh = null;
		}

		public BlockChunkStuff CleanUp()
		{
			Destroy();
			return null;
		}

		private void RequestRedraw(bool redraw)
		{
			if (redraw)
			{
				NeedsRedraw = true;
			}
		}
	}
}
