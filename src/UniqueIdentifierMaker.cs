/*
 * Registers the main-construct version of the unique identifier maker; all its behaviour comes
 * from the generic base.
 */
using SeltaVel.Constructs.Modules.Main.Id;
using SeltaVel.Modding;

[ConstructModule(typeof(IUniqueIdentifierMaker), typeof(IUniqueIdentifierMakerRestricted))]
public class UniqueIdentifierMaker : AbstractUniqueIdentifierMakerRestricted<MainConstruct, Block, BlockPart>
{
	public UniqueIdentifierMaker(MainConstruct C)
		: base(C)
	{
	}
}
