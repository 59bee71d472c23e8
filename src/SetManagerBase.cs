/*
 * Base for per-construct managers that keep a list of nodes and relink them. A change listener set
 * up by HookUpRefreshFunctionToAChangeListener calls Refresh, which relinks only nodes flagged
 * RecalculationNeeded. ManualTriggerRelink() rechecks every node through RecheckAllNodes. Both set
 * ReconnectionCompletedAtLeastOnce.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Blocks.BlockBaseClass;
using SeltaVel.Common.ChangeEvents;
using SeltaVel.Common.ChangeEvents.Listeners;
using SeltaVel.Core.Types;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Core.ChangeControl;

public abstract class SetManagerBase<TNode, TFeeler, TConnectedTypeInfo> : IDestroySet, ISetManager
	where TNode : INode
	where TFeeler : GenericFeeler<TNode>
	where TConnectedTypeInfo : ConnectedTypeInfo, new()
{
	protected MainConstruct C;

	public SetManagerBase(MainConstruct C)
	{
		this.C = C;
	}

	public List<TNode> Nodes { get; protected set; } = new List<TNode>();

	/// <summary>
	/// True once a relink pass over the set has finished, so stats read from it are not from a half-linked construct.
	/// </summary>
	public bool ReconnectionCompletedAtLeastOnce { get; private set; }

	public int NodeCount
	{
		// Nodes can be null after cleanup; that case counts as 0.
		get { return Nodes?.Count ?? 0; }
	}

	public abstract TFeeler MakeFeeler(TNode node);
	public abstract void ManualTriggerRelink(INode node);
	protected abstract void RecheckAllNodes();
	public abstract void CleanUp();

	protected void HookUpRefreshFunctionToAChangeListener(Guid guid, float timeDelay = 1f)
	{
		bool found;
		// An unknown guid registers no listener.
		var itemGroup = ((AssetHolder) Configured.i).ItemGroups.Find(guid, out found);
		if (found)
		{
			HookUpRefreshFunctionToAChangeListener(itemGroup.ComponentId.RuntimeId, timeDelay);
		}
	}

	protected void HookUpRefreshFunctionToAChangeListener(int blockGroup, float timeDelay = 1f)
	{
		C.Updates.AddListener
			(
			new BlockGroupChangeListenerWithDelayAndUpdatePeriod(this, Refresh, blockGroup, timeDelay, 0.5f)
			);
	}

	protected virtual ChangeEffect Refresh(ChangeType type)
	{
		if (Nodes == null) return ChangeEffect.None;
		// Starts at Count, one past the end; the bounds check skips that index and any index made
		// invalid when a relink removes nodes. The flag is cleared before relinking, so a relink
		// that sets it again is kept for the next pass.
		for (var i = Nodes.Count; i >= 0; i--)
		{
			if (Nodes.Count > i && Nodes[i] != null)
			{
				var n = Nodes[i];
				if (n.RecalculationNeeded)
				{
					n.RecalculationNeeded = false;
					ManualTriggerRelink(n);
				}
			}
		}
		ReconnectionCompletedAtLeastOnce = true;
		return ChangeEffect.None;
	}

	public void ManualTriggerRelink()
	{
		RecheckAllNodes();
		ReconnectionCompletedAtLeastOnce = true;
	}

	protected virtual void CleanUpFlowDown()
	{
	}
}
