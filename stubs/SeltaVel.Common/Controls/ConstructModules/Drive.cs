// Replacement for the framework's Drive, written from its callers.

namespace SeltaVel.Common.Controls.ConstructModules
{
	/// <summary>
	/// The drives of a construct: a value from -1 to 1 that stays set until changed.
	/// </summary>
	public enum Drive
	{
		Main,
		Secondary,
		Tertiary,
		UpMove,
		VMove,
		WMove,
		main = Main,
		secondary = Secondary,
		tertiary = Tertiary
	}
}
