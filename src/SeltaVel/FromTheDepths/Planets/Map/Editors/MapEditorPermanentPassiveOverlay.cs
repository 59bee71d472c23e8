/*
 * A map-editor sub-panel whose update, draw, idle and activation hooks all do nothing, so it draws
 * nothing.
 */
namespace SeltaVel.FromTheDepths.Planets.Map.Editors;

public class MapEditorPermanentPassiveOverlay : MapEditorSubGUI
{
	public MapEditorPermanentPassiveOverlay()
	{
	}

	public override void RegularUpdateEntry()
	{
	}

	public override void GUIEntry()
	{
	}

	public override void NotInUse()
	{
	}

	public override void OnGuiActive()
	{
	}
}
