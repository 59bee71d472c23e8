/*
 * Chooses one of six wing mesh variants, or the plain wing mesh, from the flat 3x3 neighbourhood
 * around a wing or aileron block. Do fills L.loc2d for the block, ChoosePosition matches that
 * pattern, and Assign sets the mesh together with an extra local rotation.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.MeshChoice
{
	public class MeshChoiceBlock_Wing : MeshChoiceBlock
	{
		public override void Do(Block B)
		{
			this.L.Populate2d(B);
			this.Assign(B);
		}

		/// <summary>
		/// loc2d[1,1] is the block itself. Corners are tested before edges because every
		/// front-corner pattern also passes the front-edge test and every back-corner pattern the
		/// back-edge test. Example: if the centre, [1,0] and [0,1] are Same, [2,1] is default(Prox)
		/// and [1,2] is Empty, the result is frontCorner_PS; the same pattern with [1,0] Empty
		/// fails all four corner tests and gives frontEdge_All.
		/// </summary>
		private enumBlockPositionsFlat ChoosePosition()
		{
			if (this.L.loc2d[1, 1] == Prox.Same && this.L.loc2d[1, 0] == Prox.Same && this.L.loc2d[0, 1] == Prox.Same && this.L.loc2d[2, 1] == default(Prox) && this.L.loc2d[1, 2] == Prox.Empty)
			{
				return enumBlockPositionsFlat.frontCorner_PS;
			}
			if (this.L.loc2d[1, 1] == Prox.Same && this.L.loc2d[1, 0] == Prox.Same && this.L.loc2d[2, 1] == Prox.Same && this.L.loc2d[0, 1] == default(Prox) && this.L.loc2d[1, 2] == Prox.Empty)
			{
				return enumBlockPositionsFlat.frontCorner_SP;
			}
			if (this.L.loc2d[1, 1] == Prox.Same && this.L.loc2d[1, 2] == Prox.Same && this.L.loc2d[0, 1] == Prox.Same && this.L.loc2d[2, 1] == default(Prox) && this.L.loc2d[1, 0] == Prox.Empty)
			{
				return enumBlockPositionsFlat.backCorner_PS;
			}
			if (this.L.loc2d[1, 1] == Prox.Same && this.L.loc2d[1, 2] == Prox.Same && this.L.loc2d[2, 1] == Prox.Same && this.L.loc2d[0, 1] == default(Prox) && this.L.loc2d[1, 0] == Prox.Empty)
			{
				return enumBlockPositionsFlat.backCorner_SP;
			}
			if (this.L.loc2d[1, 1] == Prox.Same && this.L.loc2d[1, 2] == Prox.Empty)
			{
				return enumBlockPositionsFlat.frontEdge_All;
			}
			if (this.L.loc2d[1, 1] == Prox.Same && this.L.loc2d[1, 0] == Prox.Empty)
			{
				return enumBlockPositionsFlat.backEdge_All;
			}
			return enumBlockPositionsFlat.none;
		}

		/// <summary>
		/// The _PS corners reuse the corner meshes of the _SP cases turned 180 degrees about z;
		/// every other case sets the identity rotation, so no earlier 180-degree turn is left on
		/// the block.
		/// </summary>
		private void Assign(Block B)
		{
			switch (this.ChoosePosition())
			{
			case enumBlockPositionsFlat.frontCorner_PS:
				B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWingFrontCorner.Get(), false);
				B.ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 0f, 180f));
				return;
			case enumBlockPositionsFlat.frontCorner_SP:
				B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWingFrontCorner.Get(), false);
				B.ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.identity);
				return;
			case enumBlockPositionsFlat.backCorner_PS:
				B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWingBackCorner.Get(), false);
				B.ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.Euler(0f, 0f, 180f));
				return;
			case enumBlockPositionsFlat.backCorner_SP:
				B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWingBackCorner.Get(), false);
				B.ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.identity);
				return;
			case enumBlockPositionsFlat.frontEdge_All:
				B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWingFrontEdge.Get(), false);
				B.ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.identity);
				return;
			case enumBlockPositionsFlat.backEdge_All:
				B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWingBackEdge.Get(), false);
				B.ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.identity);
				return;
			// Covers none, meaning the block matched neither an empty-front nor an empty-back
			// pattern, so it gets the plain wing mesh.
			default:
				B.ChunkStuff.SetMesh(StaticAlternateMeshes.meshWingSimple.Get(), false);
				B.ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.identity);
				return;
			}
		}
	}
}
