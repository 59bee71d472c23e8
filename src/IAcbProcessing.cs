/*
 * Adds calls to add, remove and rename blocks and to recompute ACBs on top of
 * IAcbProcessingRestricted; IsCheckACB defaults to true.
 */
using SeltaVel.Modding;

public interface IAcbProcessing : IAcbProcessingRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
	void ForceReComputeAllAttachedACBs();

	void BlockRenamed(Block block);

	void AddBlock(Block TheBlockToAdd, bool IsCheckACB = true);

	void RemoveBlock(Block TheBlockToRemove, bool IsCheckACB = true);
}
