/*
 * Starts a feeler spread from a plain Block into a block component. The constructor only stores
 * its arguments. Call, given an IStack, loads them into the feeler, lets the sender tag its
 * connect rules and passes the feeler and stack to the receiver's SpreadFeelers.
 */
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Types;

namespace SeltaVel.Blocks.BlockBaseClass
{
	public class InitialCall<TNode, TFeeler, TConnectedType> : ICall<TNode, TFeeler, TConnectedType>, IStackable<ICall<TNode, TFeeler, TConnectedType>>
	where TNode : class, INode
	where TFeeler : GenericFeeler<TNode>
	where TConnectedType : ConnectedTypeInfo, new()
	{
		private readonly Block _sender;

		private readonly BlockComponent<TNode, TFeeler, TConnectedType> _receiver;

		private readonly TFeeler _feeler;

		private readonly Vector3i _localDirection;

		private readonly Vector3i _arrayDirection;

		private readonly Vector3i _arrayPoint;

		public InitialCall(Block sender, BlockComponent<TNode, TFeeler, TConnectedType> receiver, TFeeler feeler, Vector3i localDirection, Vector3i arrayDirection, Vector3i arrayPoint)
		{
			this._sender = sender;
			this._receiver = receiver;
			this._feeler = feeler;
			this._localDirection = localDirection;
			this._arrayDirection = arrayDirection;
			this._arrayPoint = arrayPoint;
		}

		public virtual void Call(IStack<ICall<TNode, TFeeler, TConnectedType>> stack)
		{
			// Direction and point are written here rather than in the constructor. The feeler then
			// holds this call's values at the moment tagging and SpreadFeelers read it, whatever
			// it held when the call was created.
			this._feeler.LocalOutDirection = this._localDirection;
			this._feeler.ArrayDirection = this._arrayDirection;
			this._feeler.ArrayPoint = this._arrayPoint;
			this._sender.TagFeelerConnectRules(this._feeler);
			this._feeler.propagatingBlock = this._sender;
			this._receiver.SpreadFeelers(stack, this._feeler);
		}
	}
}
