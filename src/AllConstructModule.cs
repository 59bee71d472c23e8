/*
 * Fixes the generic construct-module base to the AllConstruct, Block and BlockPart types.
 */
using SeltaVel.Common.Modules;


public abstract class AllConstructModule : AbstractAllConstructModule< AllConstruct, Block, BlockPart > {
    protected AllConstructModule( AllConstruct construct ) : base( construct ) {}
}
