// Replacement for the framework's BasicProfileInDefault, written from its callers.
namespace SeltaVel.Profiling.ProfileTypes
{
	/// <summary>
	/// A timer registered under a group, shown by default.
	/// </summary>
	public class BasicProfileInDefault : BasicProfile
	{
		public BasicProfileInDefault(IProfileCollection collection, Grouping grouping, string name)
			: base(collection, grouping, name)
		{
		}
	}
}
