/*
 * A stack of ICall items for connection propagation, built with a base argument of 10000 and the
 * DontAddDuplicatesOfPendingItems insert rule.
 */
using SeltaVel.Core.Recursion;

namespace SeltaVel.Blocks.BlockBaseClass
{
	public class ConnectionStack<TNode, TFeeler, TConnectedType> : StackWithStackable<ICall<TNode, TFeeler, TConnectedType>>
	where TNode : class, INode
	where TFeeler : GenericFeeler<TNode>
	where TConnectedType : ConnectedTypeInfo, new()
	{
		public ConnectionStack() : base(10000)
		{
			this.InsertRule = StackInsertRules.DontAddDuplicatesOfPendingItems;
		}
	}
}
