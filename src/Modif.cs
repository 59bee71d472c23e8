/// <summary>
/// Nineteen named values, from AI at 0 to Audio at 18, numbered implicitly in declaration order.
/// </summary>
public enum Modif
{
	AI,
	Air,
	Aps,
	Constructs,
	Cram,
	Depreciated,
	Drill,
	FuelEngines,
	Laser,
	Misc,
	PlayerItems,
	Missile,
	NuclearEngines,
	OldEngines,
	Resource,
	SimpleWeapons,
	Structural,
	Water,
	Audio
}
