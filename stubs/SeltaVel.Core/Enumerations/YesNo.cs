// Replacement for the framework's YesNo (a yes, no or unset choice), written from its callers.
namespace SeltaVel.Core.Enumerations
{
	public enum YesNo
	{
		NotSet,
		depends,
		yes,
		no,
		Yes,
		No,
		UseDealerDefault
	}
}
