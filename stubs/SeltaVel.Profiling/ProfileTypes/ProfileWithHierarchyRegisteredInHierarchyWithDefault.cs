// Replacement for the framework's ProfileWithHierarchyRegisteredInHierarchyWithDefault, written from its callers.
namespace SeltaVel.Profiling.ProfileTypes
{
	/// <summary>
	/// A timer registered under a group of the hierarchy, shown by default.
	/// </summary>
	public class ProfileWithHierarchyRegisteredInHierarchyWithDefault : BasicProfile
	{
		public ProfileWithHierarchyRegisteredInHierarchyWithDefault(IProfileCollection collection, Grouping grouping, string name)
			: base(collection, grouping, name)
		{
		}
	}
}
