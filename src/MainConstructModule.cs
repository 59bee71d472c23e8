/*
 * Binds the generic construct module base to MainConstruct, Block and BlockPart.
 */
using SeltaVel.Common.Modules;

public abstract class MainConstructModule : AbstractMainConstructModule<MainConstruct, Block, BlockPart>
{
	protected MainConstructModule(MainConstruct construct) : base(construct)
	{
	}
}
