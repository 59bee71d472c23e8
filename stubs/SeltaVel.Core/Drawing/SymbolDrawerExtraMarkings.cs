// Replacement for the framework's SymbolDrawerExtraMarkings (extra marks drawn with a map symbol), written from its callers.
namespace SeltaVel.Core.Drawing
{
	public enum SymbolDrawerExtraMarkings
	{
		None,
		SelectionMarks,
		Target,
		LabelIdIfInMouseStealingMode
	}
}
