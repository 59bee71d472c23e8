using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeltaVel.Ftd.Planets.World.Areas
{
	/// <summary>
	/// Helpers for lists of objects whose id is their index in the list. The id is read and written
	/// through the functions passed in.
	/// </summary>
	public class ObjectListFn
	{
		/// <summary>
		/// Earlier patches using a fix to in GSON would mean that deleted areas were not really
		/// removed from the list, but nulled.  Also its possible the id's get a little wrong
		/// somewhere. 
		/// </summary>
		public static void RemoveNullsAndReindex<T>(List<T> objects, Func<T, int> fnGetId, Action<T, int> fnSetId) where T: class
		{
			// After a removal, the index and length are both stepped back so that the element
			// which slid into the slot is still visited.
			int length = objects.Count;
			for (int index = 0; index < length; ++index)
			{
				T element = objects[index];
				if ((object)element == null)
				{
					AdvLogger.LogError("The area was null", (LogOptions) 26);
					objects.RemoveAt(index);
					--index;
					--length;
				}
				else if (fnGetId(element) != index)
				{
					fnSetId(element, index);
					AdvLogger.LogEvent("ID redefined", (LogOptions) 128);
				}
			}
		}
	}
}
