/*
 * Defers one inspection of a feeler along a single local direction. The component, feeler,
 * direction and index are fixed at construction and passed unchanged to
 * InspectFeelerAfterDirection when Call runs.
 */
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Types;

namespace SeltaVel.Blocks.BlockBaseClass
{
	public class FeelerInspect<TNode, TFeeler, TConnectedType> : ICall<TNode, TFeeler, TConnectedType> where TNode : class, INode where TFeeler : GenericFeeler<TNode> where TConnectedType : ConnectedTypeInfo, new()
	{
		private readonly BlockComponent<TNode, TFeeler, TConnectedType> _sender;

		private readonly TFeeler _feeler;

		private readonly Vector3i _localDirection;

		/// <summary>
		/// Forwarded as it is with the direction; nothing here checks its range.
		/// </summary>
		private readonly int _index;

		public FeelerInspect(BlockComponent<TNode, TFeeler, TConnectedType> sender, TFeeler feeler, Vector3i localDirection, int index)
		{
			_sender = sender;
			_feeler = feeler;
			_localDirection = localDirection;
			_index = index;
		}

		public void Call(IStack<ICall<TNode, TFeeler, TConnectedType>> stack)
		{
			_sender.InspectFeelerAfterDirection(_feeler, _localDirection, _index);
		}
	}
}
