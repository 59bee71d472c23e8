/*
 * Base for blocks linked through a node. Subclasses supply a connection type number, and
 * CheckAccessType asks the given connection types whether that number is accepted.
 */
using System;

public abstract class BlockComponentBase : Block
{
	public abstract INode node { get; }
	public bool CheckAccessType(IConnectionTypes types)
	{
		return types.Connection(this.ConnectionType);
	}
	public int GetConnectionType
	{
		get
		{
			return this.ConnectionType;
		}
	}
	public abstract void ClearMainComponent();
	protected abstract void RelinkNeighbourNodes();
	
	protected abstract int ConnectionType
	{
		get;
	}
	public abstract Type TypeOfOurSet
	{
		get;
	}
}
