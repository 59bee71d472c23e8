// Replacement for the framework's UiBackground, written from its callers.

namespace SeltaVel.Ui.Elements
{
	/// <summary>The background drawn behind a UI button.</summary>
	public enum UiBackground
	{
		EMPTY,
		FANCY,
		Ribbon
	}
}
