// Replacement for the framework's LengthUnit (units a length can be given in), written from its callers.
namespace SeltaVel.Core.Units
{
	public enum LengthUnit
	{
		Metre,
		Millimetre,
		Centimetre,
		Kilometre
	}
}
