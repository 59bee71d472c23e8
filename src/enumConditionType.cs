/// <summary>
/// Fourteen condition types, with none at 0 as the default, through allplayersnotoffactionaredead
/// at 13.
/// </summary>
public enum enumConditionType
{
	none,
	playerdead,
	elapsedtime,
	forcehealthbelow,
	noheartstone,
	captureforce,
	markerReached,
	pumpedVolumeAbove,
	enginePowerAbove,
	laserPowerAbove,
	forceHealthAbove,
	lostAllTerritory,
	allplayersoffactiondead,
	allplayersnotoffactionaredead
}
