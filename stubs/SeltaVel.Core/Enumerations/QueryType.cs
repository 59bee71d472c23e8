// Replacement for the framework's QueryType (how a water height is asked for: how accurate, and why), written from its callers.
namespace SeltaVel.Core.Enumerations
{
	public enum QueryType
	{
		Accurate,
		Dynamic,
		Fast,
		Location,
		QueryOnTheFly
	}
}
