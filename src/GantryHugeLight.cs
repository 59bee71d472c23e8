/*
 * Gantry block for huge light missiles that accepts a missile feeler only from a launch pad with
 * its own rotation, and only at the feeler's array point or one step along its array direction.
 */
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules;
using SeltaVel.Ftd.Missiles;
using UnityEngine;

public class GantryHugeLight : GantryAbstract
{
    protected override int ConnectionType
    {
        get { return 12; }
    }

    protected override bool CheckAccessToFeeler(MissileFeeler Feeler)
    {
        // For example, with the array point at this block, or one step ahead of it, and matching
        // rotation, the base rules decide; any other case is refused at once.
        if (Feeler.lastLaunchPad.LocalRotation == LocalRotation
        && (Feeler.ArrayPoint == this.LocalPosition || Feeler.ArrayPoint + Feeler.ArrayDirection == this.LocalPosition))
        {
            return base.CheckAccessToFeeler(Feeler);
        }
        else
        {
            return false;
        }
    }

    public override ComponentContainer Components { get; } = new ComponentContainer(90U, MissileSize.H);
}
