/*
 * Defines a gantry missile block with a container of 90 for H-size missiles and connection type
 * 11. It rejects any feeler whose last launch pad is rotated differently from it or whose array
 * point is not its own position; otherwise it defers to the base check.
 */
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Ftd.Missiles;

public class GantryHugeHeavy : GantryAbstract
{
    public override ComponentContainer Components { get; } = new ComponentContainer(90, MissileSize.H);

    protected override int ConnectionType
    {
        get { return 11; }
    }

    protected override bool CheckAccessToFeeler(MissileFeeler Feeler)
    {
        // Requires feeler to be directly above
        if (Feeler.lastLaunchPad.LocalRotation != LocalRotation
            || Feeler.ArrayPoint != LocalPosition )
        {
            return false;
        }

        return base.CheckAccessToFeeler(Feeler);
    }
}
