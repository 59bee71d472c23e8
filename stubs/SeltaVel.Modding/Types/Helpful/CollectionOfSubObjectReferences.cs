// Replacement for the framework's CollectionOfSubObjectReferences, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Modding.Types.Helpful
{
	/// <summary>
	/// The sub-objects an item carries. The editor lays out nothing here.
	/// </summary>
	public class CollectionOfSubObjectReferences
	{
		public List<SubObjectReference> SubObjects { get; set; } = new List<SubObjectReference>();

		public int SubObjectCount
		{
			get { return SubObjects.Count; }
		}

		public CollectionOfSubObjectReferences Copy()
		{
			CollectionOfSubObjectReferences copy = new CollectionOfSubObjectReferences();
			foreach (SubObjectReference reference in SubObjects)
			{
				copy.SubObjects.Add(reference.Copy());
			}
			return copy;
		}

		public void GuiEntry()
		{
		}
	}
}
