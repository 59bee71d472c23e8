// Replacement for the framework's AdditionType (how something is added), written from its callers.
namespace SeltaVel.Core.Enumerations
{
	public enum AdditionType
	{
		Concat,
		Focus,
		Single,
		toggle,
		Add,
		ForceOnly,
		Completely,
		NewList,
		AddTopply
	}
}
