/*
 * Handles clicks and hovering for one ammo intake marker in the connection window. The Reason
 * given to Prep says whether the intake uses the same controller, a different one, or none, and
 * only chooses the tooltip text. A left click always beeps and asks the connection to switch to
 * this intake through SwapFocus. The connection reference is null until Prep runs, so Prep has to
 * come before any click.
 */
using SeltaVel.Core.Drawing;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public class AmmoIntakeUiInstruction : AbstractUiInstruction
    {
        
        public enum Reason
        {
            Same,
            Different,
            None
        }

        private AmmoConnection _connectionUi = null;
        private AdvCannonAmmoIntake _intake;
        public static ILocFile _locFile;
        private Reason _reason;

        static AmmoIntakeUiInstruction()
        {
            _locFile = Loc.GetFile("APS_AmmoConnectionGui");
        }
        
        public AmmoIntakeUiInstruction(AdvCannonAmmoIntake intake)
        {
            _intake = intake;
            // Set here as well as in Prep, so the marker has tooltip text before it is prepared.
            tooltipString = "zz" + intake.IdSet.ParseName();
        }
        
        public void Prep(AmmoConnection connectionUi, Reason reason)
        {
            tooltipString = "zz" + _intake.IdSet.ParseName();
            _connectionUi = connectionUi;
            _reason = reason;
        }

        public override IUiInstruction CleanUp()
        {
            _connectionUi = null;
            _intake = null;
            // Clears both references; unlike the controller instruction, it returns null instead
            // of this instance.
            return null;
        }

        public override void LeftClick()
        {
            GUISoundManager.GetSingleton().PlayBeep();
            // Uses the connection reference set by Prep.
            _connectionUi.SwapFocus(_intake);
        }

        public override void OnMouseHover(ITipDisplay tipDisplay)
        {
            switch (_reason)
            {
                case Reason.Same:
                    tipDisplay.SetTip(new ToolTip(_locFile.Get("Same", "Intake with the <b>same</b> ammo controller assigned"), 200));
                    break;
                case Reason.Different:
                    tipDisplay.SetTip(new ToolTip(_locFile.Get("Different", "Intake with a <b>different</b> ammo controller assigned"), 200));
                    break;
                case Reason.None:
                    tipDisplay.SetTip(new ToolTip(_locFile.Get("None", "Intake with <b>no</b> ammo controller assigned"), 200));
                    break;
            }
        }
    }
}
