// Replacement for the framework's NamedItem, written from its callers.

namespace SeltaVel.Common.Controls.AdvStimulii
{
	/// <summary>
	/// An item and the name it is shown under.
	/// </summary>
	public class NamedItem<T>
	{
		public NamedItem(T item, string name)
		{
			Item = item;
			Name = name;
		}

		public T Item { get; private set; }

		public string Name { get; private set; }
	}
}
