/// <summary>
/// Workshop item kinds: planet, mod or blueprint.
/// </summary>
public enum enumWorkshopType
{
	PLANET,
	MOD,
	BLUEPRINT
}
