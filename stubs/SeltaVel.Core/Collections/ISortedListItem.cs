// Replacement for the framework's ISortedListItem (an item that tells the sorted list holding it when its order may have changed), written from its callers.
namespace SeltaVel.Core.Collections
{
	public interface ISortedListItem<T>
	{
		/// <summary>The list the item is in, set when it is added.</summary>
		SortedList<T> ParentSortedList { get; set; }
	}
}
