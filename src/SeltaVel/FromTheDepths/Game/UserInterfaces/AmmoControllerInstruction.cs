/*
 * Handles clicks and hovering for one ammo controller shown in the connection window. Prep sets
 * the window and a Reason: only a Fine controller can be picked by a left click, while right click
 * works in every state, and the Reason also picks the tooltip. Prep has to run before a left
 * click, because the window reference stays unset until then. CleanUp drops both references and
 * returns the same instance.
 */
using SeltaVel.Core.Drawing;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public class AmmoControllerInstruction : AbstractUiInstruction
    {
        public enum Reason
        {
            Faulty,
            Fine,
            Selected
        }
        
        private AdvAmmoController _controller;
        public static ILocFile _locFile;
        private AmmoConnection _ui;
        private Reason _reason;

        static AmmoControllerInstruction()
        {
            _locFile = Loc.GetFile("APS_AmmoConnectionGui");
        }
        
        public AmmoControllerInstruction(AdvAmmoController controller)
        {
            _controller = controller;
        }

        public void Prep(AmmoConnection ui, Reason reason)
        {
            _ui = ui;
            _reason = reason;
            // Rebuilt on every Prep from the controller's IdSet name.
            tooltipString = "zz" + _controller.IdSet.ParseName();
        }
        
        public override void LeftClick()
        {
            // Faulty and already Selected controllers ignore a left click entirely, with no sound.
            if (_reason == Reason.Fine)
            {
                GUISoundManager.GetSingleton().PlayBeep();
                // Stores the selection on the AmmoConnection, which the connection window's assign
                // buttons and Unlink toggle read.
                _ui.CurrentlySelectedController = _controller;
            }
        }

        public override void RightClick()
        {
            // Right click runs for every Reason; the tooltips advertise it as editing the
            // controller.
            GUISoundManager.GetSingleton().PlayBeep();
            _controller.Secondary(null);
        }

        public override void OnMouseHover(ITipDisplay tipDisplay)
        {
            // Each Reason value has its own tooltip text.
            switch (_reason)
            {
                case Reason.Faulty:
                    tipDisplay.SetTip(new ToolTip(_locFile.Get("ControllerIssues", "Controller has issues and cannot be selected. <color=magenta>Right click to edit.</color>"), 200));
                    break;
                case Reason.Fine:
                    tipDisplay.SetTip(new ToolTip(_locFile.Get("ControllerFine", "Left click to link to this ammo controller. <color=magenta>Right click to edit.</color>"), 200));
                    break;
                case Reason.Selected:
                    tipDisplay.SetTip(new ToolTip(_locFile.Get("ControllerSelected", "The selected ammo controller. <color=magenta>Right click to edit.</color>"), 200));
                    break;
            }
        }

        public override IUiInstruction CleanUp()
        {
            _ui = null;
            _controller = null;
            return this;
        }
    }
}
