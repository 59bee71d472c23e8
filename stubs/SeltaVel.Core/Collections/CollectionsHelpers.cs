// Replacement for the framework's CollectionsHelpers, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
	public static class CollectionsHelpers
	{
		/// <summary>
		/// Grows the list with the fill value, or removes items from its end, until it holds size items. The flag's
		/// meaning is not known from the callers (all pass false); here it trims the spare capacity after shrinking.
		/// </summary>
		public static void Resize<T>(this List<T> list, int size, bool trimExcess = false, T fill = default(T))
		{
			if (list.Count > size)
			{
				list.RemoveRange(size, list.Count - size);
				if (trimExcess)
				{
					list.TrimExcess();
				}
				return;
			}
			if (list.Capacity < size)
			{
				list.Capacity = size;
			}
			while (list.Count < size)
			{
				list.Add(fill);
			}
		}
	}
}
