// Replacement for the framework's IBackingSource, written from its callers.
namespace SeltaVel.Core.Response
{
	/// <summary>
	/// Where a value is really kept when it lives on another object: reads and writes go there
	/// once that object has been linked.
	/// </summary>
	public interface IBackingSource<T>
	{
		bool Linked { get; }

		void LinkUp(object source);

		T Get();

		void Set(T value);
	}
}
