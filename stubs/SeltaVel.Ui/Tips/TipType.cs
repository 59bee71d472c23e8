// Replacement for the framework's TipType (the kind of tip shown for a shape drawn on a map), written from its callers.
namespace SeltaVel.Ui.Tips
{
	public enum TipType
	{
		standard_warning,
		steady_harmless,
		Blockade
	}
}
