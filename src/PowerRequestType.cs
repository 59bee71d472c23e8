/// <summary>
/// Seventeen power consumer kinds, with None at 0 as the default, then JetStabiliser at 1 through
/// RadarDecoy at 16.
/// </summary>
public enum PowerRequestType
{
	None,
	JetStabiliser,
	ResourceGatherer,
	ResourceProcessor,
	FortressTurbine,
	Generator,
	HeartStone,
	HeatDecoy,
	Shield,
	Drill,
	Laser,
	Propulsion,
	Railgun,
	Jammer,
	Winch,
	SonarDecoy,
	RadarDecoy
}
