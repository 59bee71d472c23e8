/*
 * Shows the stimulus input panel for the focused block and closes the GUI when no block is
 * focused, without drawing the panel, or when the panel reports an Exit click.
 */
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Ftd.Avatar;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public class ControllableBlockGui : ThrowAwayObjectGui<AdvStimuliiModule>
    {
        public override void SetGuiSettings()
        {
            GuiSettings.QGui = true;
        }

        public override void OnGui()
        {
            if (this._focus == null || ControllableBlockGUIPanel.InputPanel(this._focus, true))
                DeactivateGui(GuiDeactivateType.closed);
        }
    }
}
