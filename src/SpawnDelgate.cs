/// <summary>
/// Three spawn choices: GenericSea at 0 as the default, then GenericAirWithAltitudeOffset and
/// CentredWithAltitude.
/// </summary>
public enum SpawnDelgate
{
	GenericSea,
	GenericAirWithAltitudeOffset,
	CentredWithAltitude
}
