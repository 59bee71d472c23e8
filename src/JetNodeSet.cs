/*
 * Makes the jet nodes and feelers for a construct's governed jet network; the constructor hooks
 * this set's refresh function to two change listeners, each given the value 1.
 */
using System;

using SeltaVel.Core;

public class JetNodeSet : GovernedSetManager<JetNode, JetFeeler, CustomJetConnectedTypeInfo, JetController>
{
	public JetNodeSet(MainConstruct C)
		: base(C)
	{
		this.HookUpRefreshFunctionToAChangeListener(new Guid("a2093923-5529-4037-a0f1-2d10b3359077"), 1f);
		this.HookUpRefreshFunctionToAChangeListener(new Guid("7153a366-b5b7-46e5-b4c0-26d2e5b8f6e7"), 1f);
	}

	public override JetFeeler MakeFeeler(JetNode node)
	{
		return new JetFeeler(node);
	}

	public override JetNode MakeNode(AllConstruct C, JetController B)
	{
		return new JetNode(C, B);
	}
}
