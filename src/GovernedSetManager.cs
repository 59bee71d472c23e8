using System;
using System.Collections.Generic;
using SeltaVel.Blocks.BlockBaseClass;
using JetBrains.Annotations;

/// <summary>
/// Keeps one node for each governing block of a construct. A governing block is added as a sender
/// when it becomes available and removed when it is lost; each relink spreads its node out from the
/// governing block through the connected components.
/// </summary>
public abstract class GovernedSetManager<TNode, TFeeler, TConnectedTypeInfo, TGoverningBlock> : SetManagerBase<TNode, TFeeler, TConnectedTypeInfo>
	where TNode : GovernedNode<TGoverningBlock>
	where TFeeler : GenericFeeler<TNode>
	where TConnectedTypeInfo : ConnectedTypeInfo, new()
	where TGoverningBlock : IGoverningBlock<TNode>
{
	protected List<TGoverningBlock> Senders = new List<TGoverningBlock>();

	/// <summary>
	/// The governing blocks, each with its node.
	/// </summary>
	public List<TGoverningBlock> ImportantBlocks => Senders;

	protected GovernedSetManager(MainConstruct C) : base(C)
	{
	}

	public abstract TNode MakeNode(AllConstruct C, TGoverningBlock B);

	/// <summary>
	/// Gives the governing block a new node; the node starts flagged for recalculation, so the next
	/// refresh spreads it.
	/// </summary>
	public void AddSender([NotNull] TGoverningBlock sender)
	{
		if (Nodes == null) return;
		Senders.Add(sender);
		var node = MakeNode(sender.GetConstructableOrSubConstructable() as AllConstruct, sender);
		sender.Node = node;
		Nodes.Add(node);
	}

	/// <summary>
	/// Drops the governing block and deletes its node, which unlatches the node's components.
	/// </summary>
	public void RemoveSender([NotNull] TGoverningBlock sender)
	{
		if (Nodes == null) return;
		Senders.Remove(sender);
		var node = sender.Node;
		if (node != null && Nodes.Remove(node))
		{
			node.NodeDueToBeDeleted();
		}
	}

	public override void CleanUp()
	{
		CleanUpFlowDown();

		if (Nodes != null)
		{
			Nodes.ForEach(t => t.NodeDueToBeDeleted());
			Nodes.Clear();
			Nodes.TrimExcess();
			Nodes = null;
		}

		Senders.Clear();
		C = null;
	}

	protected override void RecheckAllNodes()
	{
		// Walked backwards, as a relink may remove nodes from the list.
		for (var i = Nodes.Count - 1; i >= 0; i--)
			ManualTriggerRelink(Nodes[i]);
	}

	public override void ManualTriggerRelink([NotNull] INode iNode)
	{
		TNode tNode;

		if ((tNode = iNode as TNode) == null)
		{
			throw new ArgumentException(string.Format("Wrong node type. Expected: {0}. Actual: {1}", typeof (TNode),
				iNode.GetType()));
		}

		var governingBlock = tNode.GoverningBlock;

		if (governingBlock != null && governingBlock.IsAlive && tNode.IsAlive)
		{
			var tFeeler = MakeFeeler(tNode);

			tNode.PriorToSendingOutFeelers();

			var connectionStack = new ConnectionStack<TNode, TFeeler, TConnectedTypeInfo>();

			connectionStack.Run(new SuperInitialCall<TNode, TFeeler, TConnectedTypeInfo>(governingBlock, tFeeler));

			tNode.AfterSendingOutFeelers();

			// Releases blocks that were latched before but were not reached by this spread.
			tNode.ComponentList.UnlatchTheRest();
		}
		else
		{
			// Without a live governing block the node reaches nothing; it is deleted when the
			// governing block is removed as a sender.
			tNode.ComponentList.UnlatchAll(tNode);
		}
	}
}
