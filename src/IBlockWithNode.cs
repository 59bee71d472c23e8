/*
 * Block contract that adds a readable and settable Node of type TNode.
 */
using SeltaVel.Common.StatusChecking;

public interface IBlockWithNode<TNode> : IBlock, IAlive, IFlagState
{
    TNode Node {get;set;}
}
