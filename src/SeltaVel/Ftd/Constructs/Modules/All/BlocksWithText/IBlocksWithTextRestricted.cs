/*
 * Restricted view exposing only the BlocksWithText collection, a ClassWithList of IBlockWithText.
 */
using SeltaVel.Core.Collections;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.BlocksWithText
{
	public interface IBlocksWithTextRestricted : IRestrictedModuleInterface
	{
		ClassWithList<IBlockWithText> BlocksWithText { get; }
	}
}
