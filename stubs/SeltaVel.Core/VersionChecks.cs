// Replacement for the framework's VersionChecks (the answer of a VersionChangeInspector), written from its callers.
namespace SeltaVel.Core
{
	public enum VersionChecks
	{
		None,
		Entered
	}
}
