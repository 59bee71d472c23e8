// Replacement for the framework's IBlockForReturns (a block that position returns can follow), written from its callers and implementers.
namespace SeltaVel.Core.Returns.Interfaces
{
	/// <summary>Marks the blocks that a block position return may follow; the callers ask nothing more of it.</summary>
	public interface IBlockForReturns
	{
	}
}
