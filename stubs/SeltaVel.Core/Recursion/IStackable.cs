// Replacement for the framework's IStackable (a step that runs from a stack and may add further steps to it), written from its callers.
namespace SeltaVel.Core.Recursion
{
	public interface IStackable<T>
	{
		void Call(IStack<T> stack);
	}
}
