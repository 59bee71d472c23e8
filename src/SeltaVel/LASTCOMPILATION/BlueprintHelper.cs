/*
 * Walks a blueprint's SCs depth first and appends each child to the caller's list, parent before
 * descendants, subconstructables when the Subobjects flag is set and all other children when the
 * Drones flag is set.
 */
using System.Collections.Generic;

namespace SeltaVel.LASTCOMPILATION
{
    
    public static class BlueprintHelper
{	

	public static void RetrieveAllBlueprints(Blueprint blueprint, BlueprintRetrieveFlag flags, ref List<Blueprint> all)
	{
		foreach (Blueprint subBlueprint in blueprint.SCs)
		{
			if (subBlueprint.IsSubConstructable())
			{
				if (flags.HasFlag(BlueprintRetrieveFlag.Subobjects))
				{
					all.Add(subBlueprint);
				}
			}
			else
			{
				if (flags.HasFlag(BlueprintRetrieveFlag.Drones))
				{
					all.Add(subBlueprint);
				}
			}
			// Recursion runs whether or not the child was added, so children of a skipped entry
			// can still be collected.
			BlueprintHelper.RetrieveAllBlueprints(subBlueprint, flags, ref all);
		}
	}
}
}
