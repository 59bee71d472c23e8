/*
 * Defers the second stage of spreading a feeler: Call forwards the shared stack and the stored
 * feeler to the component's SpreadFeelerPartTwo.
 */
using SeltaVel.Core.Recursion;

namespace SeltaVel.Blocks.BlockBaseClass
{
	public class LinkingCall<TNode, TFeeler, TConnectedType> : ICall<TNode, TFeeler, TConnectedType> where TNode : class, INode where TFeeler : GenericFeeler<TNode> where TConnectedType : ConnectedTypeInfo, new()
	{
		private readonly BlockComponent<TNode, TFeeler, TConnectedType> _sender;

		private readonly TFeeler _feeler;

		public LinkingCall(BlockComponent<TNode, TFeeler, TConnectedType> sender, TFeeler feeler)
		{
			_sender = sender;
			_feeler = feeler;
		}

		public void Call(IStack<ICall<TNode, TFeeler, TConnectedType>> stack)
		{
			// The stack is passed through, so that stage works on the same stack this call came
			// from.
			_sender.SpreadFeelerPartTwo(stack, _feeler);
		}
	}
}
