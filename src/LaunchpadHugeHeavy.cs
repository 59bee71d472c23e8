/*
 * Huge heavy missile launch pad with one tube at its centre that accepts feelers from anywhere.
 * Its side connection points form columns of four cells down the left and right faces, and its top
 * and bottom points form rows of three cells across the up and down faces.
 */
using System.Collections.Generic;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules;
using SeltaVel.Ftd.Missiles;
using UnityEngine;

public class LaunchpadHugeHeavy : LaunchpadAbstract
{
    protected override MissileConnectionTypes LauncherConnectionType => MissileConnectionTypes.MissilesH;

    public override MissileSize Size => MissileSize.H;

    protected override List<MissileTube> GetMissileTubes() => new List<MissileTube>() { new MissileTube(this, new Vector3(0f, 0f, 0f)) };

    protected override bool CheckAccessToFeeler(MissileFeeler Feeler) => true;

    public override Vector3i LeftConnectionPoint(int i, out int count)
    {
        // With i = 0..3, (i - 1) steps of -LocalUp give one cell above, level, one below and two
        // below the side cell.
        count = 4;
        return this.LocalPosition
            - this.LocalRight * this.item.SizeInfo.LeftJumpToNextBlock
            + (i - 1) * -this.LocalUp;
    }

    public override Vector3i RightConnectionPoint(int i, out int count)
    {
        count = 4;
        return this.LocalPosition
            + this.LocalRight * this.item.SizeInfo.RightJumpToNextBlock
            + (i - 1) * -this.LocalUp;
    }

    public override Vector3i DownConnectionPoint(int i, out int count)
    {
        // With i = 0..2, (i - 1) steps of LocalRight give one cell left, centre and one cell right
        // beyond the bottom face.
        count = 3;
        return this.LocalPosition
            - this.LocalUp * this.item.SizeInfo.DownJumpToNextBlock
            + (i - 1) * this.LocalRight;
    }

    public override Vector3i UpConnectionPoint(int i, out int count)
    {
        // Same three-cell row as the bottom side, placed beyond the top face instead.
        count = 3;
        return this.LocalPosition
            + this.LocalUp * this.item.SizeInfo.UpJumpToNextBlock
            + (i - 1) * this.LocalRight;
    }
}
