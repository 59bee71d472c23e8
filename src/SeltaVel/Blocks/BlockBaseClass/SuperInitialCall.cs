/*
 * Defers a governing block's sending out of a feeler; Call forwards the shared stack and the
 * stored feeler to SendOutAFeeler.
 */
using SeltaVel.Core.Recursion;

namespace SeltaVel.Blocks.BlockBaseClass
{
	public class SuperInitialCall<TNode, TFeeler, TConnectedType> : ICall<TNode, TFeeler, TConnectedType> where TNode : class, INode where TFeeler : GenericFeeler<TNode> where TConnectedType : ConnectedTypeInfo, new()
	{
		private readonly IGoverningBlock<TNode> _sender;

		private readonly TFeeler _feeler;

		public SuperInitialCall(IGoverningBlock<TNode> sender, TFeeler feeler)
		{
			_sender = sender;
			_feeler = feeler;
		}

		public void Call(IStack<ICall<TNode, TFeeler, TConnectedType>> stack)
		{
			// The governing block is typed only by TNode, so this call names all three type
			// arguments explicitly.
			_sender.SendOutAFeeler<TNode, TFeeler, TConnectedType>(stack, _feeler);
		}
	}
}
