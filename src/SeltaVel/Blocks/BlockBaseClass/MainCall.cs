/*
 * Carries one propagation step between two block components. Call loads the stored direction and
 * point into the feeler and lets the sender tag and inspect it. It then passes the feeler with the
 * stack to the receiver's SpreadFeelers. Afterwards it fills the stored connection-type record
 * with the sender's node and connection type and gives it to the receiver.
 */
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Types;

namespace SeltaVel.Blocks.BlockBaseClass
{
	public class MainCall<TNode, TFeeler, TConnectedType> : ICall<TNode, TFeeler, TConnectedType>, IStackable<ICall<TNode, TFeeler, TConnectedType>>
	where TNode : class, INode
	where TFeeler : GenericFeeler<TNode>
	where TConnectedType : ConnectedTypeInfo, new()
	{
		private readonly BlockComponent<TNode, TFeeler, TConnectedType> _sender;

		private readonly BlockComponent<TNode, TFeeler, TConnectedType> _receiver;

		private readonly TFeeler _feeler;

		private readonly Vector3i _localDirection;

		private readonly Vector3i _arrayDirection;

		private readonly Vector3i _arrayPoint;

		private readonly TConnectedType _connectedTypeInfo;

		private readonly int _directionIndex;

		private readonly int _positionIndex;

		public MainCall(BlockComponent<TNode, TFeeler, TConnectedType> sender, BlockComponent<TNode, TFeeler, TConnectedType> receiver, TFeeler feeler, Vector3i localDirection, Vector3i arrayDirection, Vector3i arrayPoint, TConnectedType connectedTypeInfo, int directionIndex, int positionIndex)
		{
			this._sender = sender;
			this._receiver = receiver;
			this._feeler = feeler;
			this._localDirection = localDirection;
			this._arrayDirection = arrayDirection;
			this._arrayPoint = arrayPoint;
			this._connectedTypeInfo = connectedTypeInfo;
			this._directionIndex = directionIndex;
			this._positionIndex = positionIndex;
		}

		public void Call(IStack<ICall<TNode, TFeeler, TConnectedType>> stack)
		{
			this._feeler.LocalOutDirection = this._localDirection;
			this._feeler.ArrayDirection = this._arrayDirection;
			this._feeler.ArrayPoint = this._arrayPoint;
			this._sender.TagFeelerConnectRules(this._feeler);
			// The inspection also gets the direction and position indices kept from construction,
			// alongside the local direction already loaded into the feeler.
			this._sender.InspectFeelerBeforeDirection(this._feeler, this._localDirection, this._directionIndex, this._positionIndex);
			this._feeler.propagatingBlock = this._sender;
			this._receiver.SpreadFeelers(stack, this._feeler);
			// Tags the sender's connect rules a second time, after the receiver has used the
			// feeler, so the last tagging on the feeler is the sender's.
			this._sender.TagFeelerConnectRules(this._feeler);
			// The record is filled only after spreading, so the receiver gets it once the feeler
			// has passed through it.
			this._connectedTypeInfo.Node = this._sender.node;
			this._connectedTypeInfo.SenderConnectionType = this._sender.GetConnectionType;
			this._receiver.UpdateConnectedTypeInfo(this._connectedTypeInfo);
		}
	}
}
