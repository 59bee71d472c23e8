
/// <summary>
/// Tests whether a recalc-reason value shares any set bit with the given flags.
/// </summary>
public static class AirPumpRecalcReasonExtensions
{
	public static bool HasAFlagNoGarbage(this AirPumpRecalcReason value, AirPumpRecalcReason flags)
	{
		return ((value & flags) != 0);
	}
}
