/*
 * Manages networks of connected blocks for block types that have no governing block. Blocks are
 * registered through AddBlock and RemoveBlock. On a change, RecheckAllNodes relinks each existing
 * node from its first component and deletes nodes left empty or stale. It then starts a new node
 * from every registered block that has none. Linking makes a feeler for the node, lets subclasses
 * prepare through PriorToSpread, and runs a connection stack from one block. Subclasses supply
 * MakeNode and MakeFeeler.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Blocks.BlockBaseClass;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Common.ChangeEvents;
using SeltaVel.Core.ChangeControl;
using SeltaVel.Profiling;
using JetBrains.Annotations;

public abstract class HeadlessSetManager<TNode, TFeeler, TConnectedTypeInfo> : SetManagerBase<TNode, TFeeler, TConnectedTypeInfo>
	where TNode : class, INode
	where TFeeler : GenericFeeler<TNode>
	where TConnectedTypeInfo : ConnectedTypeInfo, new()
{
	protected List<BlockComponent<TNode, TFeeler, TConnectedTypeInfo>> Blocks = new List<BlockComponent<TNode, TFeeler, TConnectedTypeInfo>>();

	protected HeadlessSetManager(MainConstruct C) : base(C)
	{
	}

	public override void CleanUp()
	{
		// Subclass cleanup runs first, while Nodes and C are still set.
		CleanUpFlowDown();

		if (Nodes != null)
		{
			// Every node is deleted before the list is dropped. With Nodes null, Refresh then does
			// nothing.
			Nodes.ForEach(t => t.NodeDueToBeDeleted());
			Nodes.Clear();
			Nodes.TrimExcess();
			Nodes = null;
		}

		C = null;
	}

	/// <summary>
	/// A headless set has no governing block whose node is flagged when a block joins, so a change rechecks every
	/// node: a block that joined since the last pass is linked to its neighbours' network or seeds a new one.
	/// </summary>
	protected override ChangeEffect Refresh(ChangeType type)
	{
		if (Nodes != null)
		{
			RecheckAllNodes();
		}
		return ChangeEffect.None;
	}

	/// <summary>
	/// So extending classes can set block group functions.
	/// </summary>
	protected virtual void BeforeWeRecheckAllOurNodes()
	{
	}

	/// <summary>
	/// So extending classes can clean up block group functions.
	/// </summary>
	protected virtual void AfterWeRecheckAllOurNodes()
	{
	}

	protected override void RecheckAllNodes()
	{
		if (P.Active) AbstractModule<ConnectionProfiler>.Instance.ReaddingComponents.Start();

		BeforeWeRecheckAllOurNodes();

		var nodeCount = Nodes.Count;

		// Walks backwards because ManualTriggerRelink can remove Nodes[i], and that leaves lower
		// indices valid.
		for (var i = nodeCount - 1; i >= 0; i--)
			ManualTriggerRelink(Nodes[i]);

		// Count is read again because relinking may have removed nodes.
		nodeCount = Nodes.Count;

		for (var j = nodeCount - 1; j >= 0; j--)
		{
			var tNode = Nodes[j];

			// If this node ended up with no blocks on it, get rid.
			if (tNode.ComponentList.CurrentComponentCount == 0)
			{
				tNode.ComponentList.UnlatchAll();
				Nodes.Remove(tNode);
				tNode.NodeDueToBeDeleted();
			}
		}

		// Any block still without a node after relinking was not reached from a surviving node, so
		// it seeds a new one.
		for (var i = 0; i < Blocks.Count; i++)
		{
			if (Blocks[i].node == null)
			{
				LinkToNew(Blocks[i]);
			}
		}

		AfterWeRecheckAllOurNodes();

		if (P.Active) AbstractModule<ConnectionProfiler>.Instance.ReaddingComponents.Finish();
	}

	private void LinkToNew([NotNull] BlockComponent<TNode, TFeeler, TConnectedTypeInfo> linker)
	{
		// The node belongs to the block's own construct or sub-construct.
		var node = MakeNode(linker.GetConstructableOrSubConstructable() as AllConstruct);

		Nodes.Add(node);

		var tFeeler = MakeFeeler(node);

		PriorToSpread(node, tFeeler);

		node.PriorToSendingOutFeelers();

		var connectionStack = new ConnectionStack<TNode, TFeeler, TConnectedTypeInfo>();

		connectionStack.Run(new LinkingCall<TNode, TFeeler, TConnectedTypeInfo>(linker, tFeeler));

		node.AfterSendingOutFeelers();

		// The node is kept and added to Nodes even when linking reached no component; only a
		// warning is logged.
		if (node.ComponentList.CurrentComponentCount == 0)
			AdvLogger.LogWarning("Why are we on 0 components?", LogOptions.ToScreen | LogOptions.ToLog);

		node.ComponentList.UnlatchTheRest();
	}

	private void LinkToExisting([NotNull] BlockComponent<TNode, TFeeler, TConnectedTypeInfo> linker, TNode node)
	{
		// Same steps as LinkToNew, but it reuses the node already in Nodes instead of making and
		// adding one.
		var tFeeler = MakeFeeler(node);

		PriorToSpread(node, tFeeler);

		node.PriorToSendingOutFeelers();

		var connectionStack = new ConnectionStack<TNode, TFeeler, TConnectedTypeInfo>();

		connectionStack.Run(new LinkingCall<TNode, TFeeler, TConnectedTypeInfo>(linker, tFeeler));

		node.AfterSendingOutFeelers();

		node.ComponentList.UnlatchTheRest();
	}

	public void AddBlock([NotNullAttribute] BlockComponent<TNode, TFeeler, TConnectedTypeInfo> newBlock)
	{
		Blocks.Add(newBlock);
	}


	public void RemoveBlock([NotNullAttribute] BlockComponent<TNode, TFeeler, TConnectedTypeInfo> oldBlock)
	{
		Blocks.Remove(oldBlock);
	}

	protected virtual void PriorToSpread(TNode node, TFeeler feeler)
	{
	}

	public override void ManualTriggerRelink([NotNull] INode iNode)
	{
		// Throws ArgumentException for a node of another type. The node's first component is its
		// anchor: if that component is alive and still points to this node, the node is relinked
		// from it. Otherwise the node is unlatched, removed from Nodes and deleted.
		TNode tNode;

		if ((tNode = iNode as TNode) == null)
		{
			throw new ArgumentException(string.Format("Wrong node type. Expected: {0}. Actual: {1}", typeof (TNode),
				iNode.GetType()));
		}

		var blockComponentBase = tNode.ComponentList.GetFirst();

		if (blockComponentBase != null && blockComponentBase.IsAlive)
		{
			// A live first component that now points to another node means this node is stale.
			if (blockComponentBase.node == tNode)
			{
				LinkToExisting(blockComponentBase as BlockComponent<TNode, TFeeler, TConnectedTypeInfo>, tNode);
			}
			else
			{
				tNode.ComponentList.UnlatchAll(tNode);
				Nodes.Remove(tNode);
				tNode.NodeDueToBeDeleted();
			}
		}
		else
		{
			tNode.ComponentList.UnlatchAll(tNode);
			Nodes.Remove(tNode);
			tNode.NodeDueToBeDeleted();
		}
	}

	public abstract TNode MakeNode(AllConstruct C);
}
