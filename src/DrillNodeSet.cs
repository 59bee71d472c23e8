/*
 * Manager for drill node sets that builds DrillNode and DrillFeeler instances for the governed-set
 * base and hooks its refresh to a change listener.
 */
using System;

public class DrillNodeSet : GovernedSetManager<DrillNode, DrillFeeler, DrillConnectedTypeInfo, Drill>
{
	public DrillNodeSet(MainConstruct C)
		: base(C)
	{
		// Refresh runs when the listener keyed by this fixed Guid fires; the 1 is passed through
		// to the base unchanged.
		HookUpRefreshFunctionToAChangeListener(new Guid("fedbf9f7-aa83-4e6a-956d-6fec0553badb"), 1f);
	}

	public override DrillNode MakeNode(AllConstruct C, Drill B)
	{
		return new DrillNode(C, B);
	}

	public override DrillFeeler MakeFeeler(DrillNode node)
	{
		return new DrillFeeler(node);
	}
}
