/*
 * Common state for a network node: its construct and main construct, a component list of bounded
 * size, per-node custom variables, and alive and deleted flags. NodeDueToBeDeleted ends a node: it
 * releases the components, marks the node dead and deleted, and then calls OnNodeDestroy.
 */
using System.Collections.Generic;
using SeltaVel.Core.Id;
using JetBrains.Annotations;

public abstract class NodeAbstract : INode, IAlive
{
	public AllConstruct C;

	[NotNull] private readonly Dictionary<string, object> m_CustomVariables = new Dictionary<string, object>();

	public MainConstruct MainConstruct;

	protected NodeAbstract([NotNull] AllConstruct c, int maxComponentCount)
	{
		ComponentList = new MainBlockList(maxComponentCount);
		C = c;
		MainConstruct = C.Main;
		IsAlive = true;
	}

	/// <summary>
	/// Starts true, so a new node is relinked on the first SetManagerBase.Refresh pass.
	/// </summary>
	public bool RecalculationNeeded { get; set; } = true;

	public abstract string Name { get; }

	/// <inheritdoc />
	public abstract IGoverningBlock GetGoverningBlockIfOneExists();

	[NotNull]
	public Dictionary<string, object> CustomVariables
	{
		get { return m_CustomVariables; }
	}

	public MainBlockList ComponentList { get; private set; }

	public bool IsAlive { get; private set; }
	/// <summary>
	/// Public setter, so IsDeleted can change apart from IsAlive, which only NodeDueToBeDeleted
	/// clears.
	/// </summary>
	public bool IsDeleted { get; set; }

	public bool IsNotDeleted
	{
		get { return !IsDeleted; }
	}

	public void AboutToStartLinkage()
	{
		ComponentList.Reset();
	}

	[NotNull]
	public ObjectId GetTeam()
	{
		return MainConstruct.GetTeam();
	}

	public void UnlatchTheRest()
	{
		ComponentList.UnlatchTheRest();
	}

	/// <summary>
	/// The components are unlatched and cleaned up before the flags are set and the hook runs, so
	/// OnNodeDestroy sees a node already marked deleted.
	/// </summary>
	public void NodeDueToBeDeleted()
	{
		ComponentList.UnlatchAll();
		ComponentList.CleanUp();

		IsAlive = false;
		IsDeleted = true;

		OnNodeDestroy();
	}

	/// <inheritdoc />
	public virtual void PriorToSendingOutFeelers()
	{
	}

	/// <inheritdoc />
	public virtual void AfterSendingOutFeelers()
	{
	}

	protected abstract void OnNodeDestroy();
}
