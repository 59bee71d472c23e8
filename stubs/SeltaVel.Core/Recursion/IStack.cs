// Replacement for the framework's IStack (a stack of steps that a step can add to, used instead of recursion), written from its callers.
namespace SeltaVel.Core.Recursion
{
	public interface IStack<T>
	{
		void AddToStack(T item);
	}
}
