/*
 * Defines a gantry missile block with a container of 90 for S-size missiles and connection type
 * 10.
 */
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Ftd.Missiles;

public class GantrySmallLightSingle : GantryAbstract
{
    public override ComponentContainer Components { get; } = new ComponentContainer(90, MissileSize.S);

    protected override int ConnectionType
    {
        get { return 10; }
    }
}
