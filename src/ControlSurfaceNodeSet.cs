/*
 * Creates control surface nodes and feelers for the governed set. The constructor also hooks the
 * set's refresh function to a change listener identified by a fixed GUID.
 */
using System;

public class ControlSurfaceNodeSet : GovernedSetManager<ControlSurfaceNode, ControlSurfaceFeeler, ControlSurfaceConnectedTypeInfo, ControlSurfacePivot>
{
	public ControlSurfaceNodeSet(MainConstruct C)
		: base(C)
	{
		HookUpRefreshFunctionToAChangeListener(new Guid("00e7ac29-8248-489a-a718-68c55d28908d"), 1f);
	}

	public override ControlSurfaceFeeler MakeFeeler(ControlSurfaceNode node)
	{
		return new ControlSurfaceFeeler(node);
	}

	public override ControlSurfaceNode MakeNode(AllConstruct C, ControlSurfacePivot B)
	{
		return new ControlSurfaceNode(C, B);
	}
}
