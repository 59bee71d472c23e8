// Replacement for the framework's IConstructForReturns (a construct that position returns can follow), written from its implementers.
namespace SeltaVel.Core.Returns.Interfaces
{
	/// <summary>Marks the constructs that a position return may follow; the callers ask nothing more of it.</summary>
	public interface IConstructForReturns
	{
	}
}
