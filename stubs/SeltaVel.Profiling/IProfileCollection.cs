// Replacement for the framework's IProfileCollection, written from its callers.
namespace SeltaVel.Profiling
{
	/// <summary>
	/// Where profiles are registered, each under the name of its group (null for none).
	/// </summary>
	public interface IProfileCollection
	{
		void Add(string group, IProfile profile);
	}
}
