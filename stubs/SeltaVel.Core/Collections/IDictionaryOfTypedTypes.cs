// Replacement for the framework's IDictionaryOfTypedTypes (one item of each type, found by its type), written from its callers.
namespace SeltaVel.Core.Collections
{
	public interface IDictionaryOfTypedTypes<T>
	{
		/// <summary>Keeps the item under its own type, replacing any item of that type.</summary>
		void Add(T item);

		/// <summary>The item of the given type, or null.</summary>
		TSpecific Get<TSpecific>() where TSpecific : class, T;
	}
}
