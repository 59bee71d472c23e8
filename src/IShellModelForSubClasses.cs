/// <summary>
/// Shell model data for subclasses: damage multiplier, health, diameter, parts and mesh,
/// propellant, and part parameters.
/// </summary>
public interface IShellModelForSubClasses
{
	float DamageMultiplier { get; }

	IShellModelPartsAndMesh PartsAndMesh { get; }

	float Health { get; }

	float Diameter { get; }

	IShellModel_Propellant Propellant { get; }

	ShellModelParameters PartParams { get; }
}
