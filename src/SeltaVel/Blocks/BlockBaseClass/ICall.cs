using SeltaVel.Core.Recursion;

namespace SeltaVel.Blocks.BlockBaseClass
{
	/// <summary>
	/// One step of a feeler spreading through connected blocks. Steps are kept on a stack rather
	/// than run by recursion; a step may push further steps onto the stack it is given.
	/// </summary>
	public interface ICall<TNode, TFeeler, TConnectedType> : IStackable<ICall<TNode, TFeeler, TConnectedType>>
	{
	}
}
