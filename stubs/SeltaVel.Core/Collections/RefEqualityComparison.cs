// Replacement for the framework's comparison used by RefList.Contains, written from its callers.
namespace SeltaVel.Core.Collections
{
	/// <summary>Says whether two items, passed by reference, count as the same.</summary>
	public delegate bool RefEqualityComparison<T>(ref T first, ref T second);
}
