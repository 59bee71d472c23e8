/*
 * Sets up a telescopic piston subconstruct. It spawns its initial block from the item's active
 * block link, using Guid.Empty when there is no reference, reports the Piston type and always
 * returns zero angular velocity.
 */
using System;


using UnityEngine;

public class TelescopicPistonSubConstructable : SubConstruct
{
    public override void InitialiseOptionalStage1p5SpawnDefaultBlocks()
    {
        this.SpawnInitialBlock(Item.ActiveBlockLink.Reference?.Guid ?? Guid.Empty);
        this.GetActiveBlock();
    }

    public override enumSubConstructableTypes GetSubConstructableType()
    {
        return enumSubConstructableTypes.Piston;
    }

    public override Vector3 GetAngularVelocity()
    {
        return Vector3.zero;
    }
}
