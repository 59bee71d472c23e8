/*
 * Extends InitialCall for a ParticleCannon sender. It also keeps an arm index and selects that arm
 * on the cannon's node before the inherited Call runs.
 */
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Types;

namespace SeltaVel.Blocks.BlockBaseClass
{
	public class InitialCallParticleCannon<TNode, TFeeler, TConnectedType> : InitialCall<TNode, TFeeler, TConnectedType>
	where TNode : class, INode
	where TFeeler : GenericFeeler<TNode>
	where TConnectedType : ConnectedTypeInfo, new()
	{
		private readonly ParticleCannon _senderPac;

		private readonly int _arm;

		public InitialCallParticleCannon(ParticleCannon sender, BlockComponent<TNode, TFeeler, TConnectedType> receiver, TFeeler feeler, Vector3i localDirection, Vector3i arrayDirection, Vector3i point, int arm) : base(sender, receiver, feeler, localDirection, arrayDirection, point)
		{
			this._senderPac = sender;
			this._arm = arm;
		}

		public override void Call(IStack<ICall<TNode, TFeeler, TConnectedType>> stack)
		{
			// The arm is selected first, so the tagging and spreading done in base.Call happen
			// with this arm current.
			this._senderPac.Node.Arms.SetCurrentArm(this._arm);
			base.Call(stack);
		}
	}
}
