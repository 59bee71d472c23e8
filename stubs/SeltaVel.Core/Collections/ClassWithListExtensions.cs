// Replacement for the framework's clean-up of a ClassWithList called with its item type named, written from its callers.
namespace SeltaVel.Core.Collections
{
	public static class ClassWithListExtensions
	{
		/// <summary>Empties the list; hands back null for the holder to drop its reference.</summary>
		public static ClassWithList<T> CleanUp<T>(this ClassWithList<T> list)
		{
			return list.CleanUp();
		}
	}
}
