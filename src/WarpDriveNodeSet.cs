/*
 * Builds the warp drive's nodes and feelers for a construct, and hooks its refresh to a change
 * listener keyed by a fixed identifier with the value 1.
 */
using System;

public class WarpDriveNodeSet : GovernedSetManager <WarpDriveNode, WarpDriveFeeler, WarpConnectedTypeInfo, WarpDriveController>
{
	public WarpDriveNodeSet (MainConstruct C) : base (C)
	{
		HookUpRefreshFunctionToAChangeListener (new Guid ("f2ae2fc0-0774-4c1b-8065-b74ae7e74153"), 1);
	}

	public override WarpDriveFeeler MakeFeeler (WarpDriveNode node)
	{
		return new WarpDriveFeeler (node);
	}

	public override WarpDriveNode MakeNode (AllConstruct C, WarpDriveController B)
	{
		return new WarpDriveNode (C, B);
	}
}
