/*
 * Keeps a block component, a feeler and its connected-type info so that a later Call can hand them
 * back to that component. The stack argument is not used here.
 */
using SeltaVel.Core.Recursion;

namespace SeltaVel.Blocks.BlockBaseClass
{
	public class AfterCall<TNode, TFeeler, TConnectedType> : ICall<TNode, TFeeler, TConnectedType> where TNode : class, INode where TFeeler : GenericFeeler<TNode> where TConnectedType : ConnectedTypeInfo, new()
	{
		private readonly BlockComponent<TNode, TFeeler, TConnectedType> _sender;

		private readonly TFeeler _feeler;

		private readonly TConnectedType _connectedTypeInfo;

		public AfterCall(BlockComponent<TNode, TFeeler, TConnectedType> sender, TFeeler feeler, TConnectedType connectedTypeInfo)
		{
			_sender = sender;
			_feeler = feeler;
			_connectedTypeInfo = connectedTypeInfo;
		}

		public void Call(IStack<ICall<TNode, TFeeler, TConnectedType>> stack)
		{
			// Connections are reported before the feeler, so the component sees the connected-type
			// info first.
			_sender.SeeConnections(_connectedTypeInfo);
			_sender.SeeFeelerAfterAllConnections(_feeler);
		}
	}
}
