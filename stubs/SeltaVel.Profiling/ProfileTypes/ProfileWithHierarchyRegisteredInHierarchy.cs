// Replacement for the framework's ProfileWithHierarchyRegisteredInHierarchy, written from its callers.
namespace SeltaVel.Profiling.ProfileTypes
{
	/// <summary>
	/// A timer registered at the top of the hierarchy, under no group.
	/// </summary>
	public class ProfileWithHierarchyRegisteredInHierarchy : BasicProfile
	{
		public ProfileWithHierarchyRegisteredInHierarchy(IProfileCollection collection, string name)
			: base(collection, name)
		{
		}
	}
}
