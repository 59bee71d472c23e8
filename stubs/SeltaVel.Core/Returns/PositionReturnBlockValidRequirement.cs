// Replacement for the framework's PositionReturnBlockValidRequirement (what a block must be for a position taken from it to stay valid), written from its callers.
namespace SeltaVel.Core.Returns
{
	public enum PositionReturnBlockValidRequirement
	{
		Alive,
		Any,
		CentreOnly,
		Existance,
		Simple,
		ValidWhenAssembled,
		block_has_been_killed
	}
}
