/// <summary>
/// Three build modes: inactive at 0 as the default, then active and activeInventory.
/// </summary>
public enum enumBuildMode
{
	inactive,
	active,
	activeInventory
}
