/*
 * Sub-tabs of the map editor settings. Save is zero, so it is the default value.
 */
namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	public enum MapEditorSettingsTab
	{
		Save,
		Load,
		Edit,
		Errors
	}
}
