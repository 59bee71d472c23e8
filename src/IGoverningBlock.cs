using SeltaVel.Blocks.BlockBaseClass;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Recursion;

/// <summary>
/// Non-generic base so governing blocks can be held without knowing the node type.
/// </summary>
public interface IGoverningBlock : IBlock, IAlive, IFlagState
{
	INode NodeInterface { get; }
	//Rather than returning the block type itself, returns the pure interface part of IBlockWithNode
}


/// <summary>
/// The node type must be a class implementing INode.
/// </summary>
public interface IGoverningBlock<TNodee>: IGoverningBlock, IBlock, IAlive, IFlagState, IBlockWithNode<TNodee>  where TNodee: class,INode
{
	/// <summary>
	/// Pushes a feeler onto the given call stack; the connected type needs a parameterless
	/// constructor.
	/// </summary>
	void SendOutAFeeler<TNode, TFeeler,TConnectedType>(IStack<ICall<TNode, TFeeler, TConnectedType>> stack, TFeeler feeler)
		where TNode : class, INode
		where TFeeler : GenericFeeler<TNode>
        where TConnectedType:ConnectedTypeInfo, new ();
}
