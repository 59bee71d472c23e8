/*
 * Square-rig version of the sail block. It spawns a square-rig sail at its own offset and applies
 * the block material to the wood child before disabling shrinking.
 */
using UnityEngine;

public class SquareRigBlock : SailBlock
{
    protected override void SpawnSail()
    {
        sail = R_Blocks.SquareRigSail.InstantiateACopy(GameWorldPosition, GameWorldRotation, Vector3.zero, Quaternion.identity);
        SeltaVel.Common.CarriedObjects.ICarriedObjectReference carried = CarryThisWithUs(sail.gameObject, SeltaVel.Common.CarriedObjects.LevelOfDetail.SuperHigh);
        carried.SetLocalPosition(new Vector3(0f, -0.25f, 0.4f));
        carried.ObjectItself.transform.Find("wood").GetComponent<SkinnedMeshRenderer>().sharedMaterial = item.GetMaterial();
        carried.AllowShrinking = false;
    }
}
