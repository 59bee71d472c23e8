/*
 * Q-menu GUI that closes when the focused block is null, dead or its ExtraGUI returns true, then
 * calls ExtraGUIClosed on the block.
 */
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;

public class GenericBlockGUI : ThrowAwayObjectGui<Block> {
	
	public override void SetGuiSettings()
	{
		GuiSettings.QGui = true;
	}

	public override void OnGui() {
		if (_focus == null || !_focus.IsAlive || _focus.ExtraGUI()) {
			DeactivateGui();
		}
	}

	public override void OnDeactivateGui()
	{
		if (_focus != null){
			_focus.ExtraGUIClosed();
		}
	}
}
