/// <summary>
/// Kinds of steam system part.
/// </summary>
public enum SteamPartType
{
	BoilerController,
	Boiler,
	Pipe,
	Tank,
	Shaft,
	Crank,
	Piston,
	Propeller,
	Gearbox,
	Transmission,
	CrankGenerator,
	Turbine,
	TurbineGenerator,
	Valve,
	Vent,
	Exhaust,
	Jet,
	Motor,
	/// <summary>
	/// Not a part of its own: the volume of the large (high pressure) boilers is booked here.
	/// </summary>
	HiPress
}
