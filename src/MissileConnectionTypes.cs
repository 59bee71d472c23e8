/// <summary>
/// Fourteen missile connection kinds, from Launchers at 0 to WirelessReceiver at 13; the values are
/// implicit, so inserting one shifts the rest.
/// </summary>
public enum MissileConnectionTypes
{
	Launchers,
	Connectors,
	Other,
	MissilesM,
	LaunchPadAddOn,
	MissilesS,
	MissilesL,
	MissilesSLight,
	MissilesMLight,
	MissilesLLight,
	MissilesSLightSingle,
	MissilesH,
	MissilesHLight,
	WirelessReceiver
}
