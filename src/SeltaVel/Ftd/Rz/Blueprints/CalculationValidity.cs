/*
 * Three validity states valued 0 to 2; Valid is default.
 */
namespace SeltaVel.Ftd.Rz.Blueprints
{
	public enum CalculationValidity
	{
		Valid,
		NotApplicable,
		OutOfDate
	}
}
