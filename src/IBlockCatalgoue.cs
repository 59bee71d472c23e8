/*
 * Looks up blocks by runtime id, item Guid, ComponentId or class name, each lookup returning a
 * List of Block; CleanUp returns a BlockCatalogue.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Id;

public interface IBlockCatalgoue
{
	List<Block> GetBlockListingByRuntimeIdIfWeKnowIt(int runtimeId);

	List<Block> GetBlockListingByItemGuid(Guid guid);

	List<Block> GetBlockListingByComponentId(ComponentId id);

	List<Block> GetBlockListingByClassName(string ClassName);

	void AddBlock(Block B);

	void RemoveBlock(Block B);

	BlockCatalogue CleanUp();
}
