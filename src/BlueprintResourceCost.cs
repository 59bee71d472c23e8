/*
 * Holds a cost of type T with the query mode that produced it, so a later query can check whether
 * the stored cost still applies.
 */
using UnityEngine;
using SeltaVel.Core;

public class BlueprintResourceCost<T>
{
	public BlueprintResourceCost(ValueQueryType queryType, int aliveIndexUsed)
    {
        AliveBlocksOnly = queryType.HasAFlagNoGarbage(ValueQueryType.AliveOnly);

        AliveIndexUsed = aliveIndexUsed;
    }
		
	public T MaterialCost { get; set;}
		
	public bool AliveBlocksOnly {get;set;}
    public int AliveIndexUsed {get;set;}
		
	public CalculationValidity IsStillValid(ValueQueryType queryType, int aliveIndexUsed)
	{
		if(queryType.HasAFlagNoGarbage(ValueQueryType.AliveOnly) != AliveBlocksOnly)
			return CalculationValidity.NotApplicable;
		
		// For example, a cost cached at alive index 4 is OutOfDate for an alive-only query at
		// index 5, while a result that is not alive-only ignores the index.
		if(AliveBlocksOnly)
			if(aliveIndexUsed != AliveIndexUsed)
				return CalculationValidity.OutOfDate;

		return CalculationValidity.Valid;
	}
}
