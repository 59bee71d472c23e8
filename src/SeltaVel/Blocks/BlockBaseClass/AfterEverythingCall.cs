/*
 * Holds only a feeler. When called, it asks the feeler's node to unlatch the rest, without using
 * any block component or the stack.
 */
using SeltaVel.Core.Recursion;

namespace SeltaVel.Blocks.BlockBaseClass
{
	public class AfterEverythingCall<TNode, TFeeler, TConnectedType> : ICall<TNode, TFeeler, TConnectedType> where TNode : class, INode where TFeeler : GenericFeeler<TNode> where TConnectedType : ConnectedTypeInfo, new()
	{
		private readonly TFeeler _feeler;

		public AfterEverythingCall(TFeeler feeler)
		{
			_feeler = feeler;
		}

		public void Call(IStack<ICall<TNode, TFeeler, TConnectedType>> stack)
		{
			_feeler.Node.UnlatchTheRest();
		}
	}
}
