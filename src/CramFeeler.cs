/*
 * Feeler for cram networks. Its constructor copies the governing block's position and rotation
 * into the MeshMaker fields.
 */
using SeltaVel.Core.Types;
using UnityEngine;

public class CramFeeler : GenericFeeler<CramNode>
{
	public CramFeeler(CramNode node) : base(node)
	{
        this.MeshMakerLocalPosition = node.GoverningBlock.LocalPosition;
        this.MeshMakerLocalRotation = node.GoverningBlock.LocalRotation;
    }

	public Vector3i MeshMakerLocalPosition;

	public Quaternion MeshMakerLocalRotation;
}
