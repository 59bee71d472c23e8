/*
 * Names the editor help tabs, with the Factions_ and Instance entries kept next to each other.
 * SaveLoad is zero, so it is the default value.
 */
namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public enum EditorHelpTabs
	{
		SaveLoad,
		Settings,
		Heightmap,
		Areas,
		Weather,
		Phases,
		Factions,
		Factions_Designs,
		Factions_SpecialFleets,
		Factions_GenericFleets,
		Factions_Corporations,
		InstanceSelection,
		InstanceResource,
		InstanceFactions,
		InstanceFleets
	}
}
