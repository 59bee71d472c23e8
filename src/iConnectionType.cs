/// <summary>
/// The connection type numbers that the advanced cannon firing piece offers its neighbours,
/// named by what they carry. Each is the number of the advanced cannon part kind that connects
/// through it (see AdvCannonConnectionTypes).
/// </summary>
public static class iConnectionType
{
	/// <summary>Rail chargers: energy for railgun shots.</summary>
	public const int CON_ELEC = (int)AdvCannonConnectionTypes.RailChargers;

	/// <summary>Autoloaders: the shells that are fired.</summary>
	public const int CON_MAINAMMO = (int)AdvCannonConnectionTypes.Autoloaders;

	/// <summary>Gauge increasers and coolers, which share one number.</summary>
	public const int CON_COOLANT = (int)AdvCannonConnectionTypes.GaugeIncreasers;

	/// <summary>Single parts of their own kind: the laser targeter and the target predictor.</summary>
	public const int CON_CONTROL = (int)AdvCannonConnectionTypes.Other;

	/// <summary>Connectors, which join parts of the cannon assembly together.</summary>
	public const int CON_ASS = (int)AdvCannonConnectionTypes.Connectors;

	/// <summary>Barrels, out of the front face.</summary>
	public const int CON_BARREL = (int)AdvCannonConnectionTypes.Barrels;

	/// <summary>Ammo intakes: the materials the shells are made of.</summary>
	public const int CON_MATERIALS = (int)AdvCannonConnectionTypes.AmmoIntakes;

	/// <summary>Hydraulic recoil absorbers.</summary>
	public const int CON_ENGINE = (int)AdvCannonConnectionTypes.Hydraulics;
}
