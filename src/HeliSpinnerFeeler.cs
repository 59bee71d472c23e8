/*
 * A feeler for one spinner node. It stores its governing block's world position and rotation when
 * it is built, and a radius that only this assembly can set.
 */
using UnityEngine;

public class HeliSpinnerFeeler : GenericFeeler<HeliSpinnerNode>
{
	public int Radius
	{
        get; 
        internal set;
    }

	public Vector3 MeshMakerPosition;
	public Quaternion MeshMakerRotation;

	public HeliSpinnerFeeler(HeliSpinnerNode node) : base(node)
	{
		MeshMakerPosition = node.GoverningBlock.GameWorldPosition;
		MeshMakerRotation = node.GoverningBlock.GameWorldRotation;
	}
}
