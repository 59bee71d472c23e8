/*
 * Builds the set manager for electric engine nodes, supplying the factories that create a node for
 * each engine and a feeler for each node.
 */
using System;

public class ElectricEngineNodeSet : GovernedSetManager<ElectricEngineNode, ElectricEngineFeeler, ElectricEngineConnectedTypeInfo, ElectricEngine>
{
	public ElectricEngineNodeSet(MainConstruct C) : base(C)
	{
		// Ties the base class's refresh to a change listener keyed by this fixed GUID.
		base.HookUpRefreshFunctionToAChangeListener(new Guid("aaba7cf7-f668-4262-8407-fe67126535fb"), 1f);
	}

	public override ElectricEngineFeeler MakeFeeler(ElectricEngineNode node)
	{
		return new ElectricEngineFeeler(node);
	}

	public override ElectricEngineNode MakeNode(AllConstruct C, ElectricEngine B)
	{
		return new ElectricEngineNode(C, B);
	}
}
