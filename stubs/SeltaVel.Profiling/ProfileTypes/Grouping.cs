// Replacement for the framework's Grouping, written from its callers.
namespace SeltaVel.Profiling.ProfileTypes
{
	/// <summary>
	/// A named heading that profiles are registered under.
	/// </summary>
	public class Grouping
	{
		public Grouping(IProfileCollection collection, string name)
		{
			Collection = collection;
			Name = name;
		}

		public IProfileCollection Collection { get; private set; }

		public string Name { get; private set; }
	}
}
