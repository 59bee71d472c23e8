/*
 * Builds a three-tab console window for setting up a custom battle and manages at most one popup
 * UI on top of it. The tabs receive this object so they can open, close or rebuild the popup
 * through it, and they all share the same CustomBattleSettings focus. Leaving this screen also
 * closes the popup.
 */
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ui.CustomBattleMode
{
    public class CustomBattleSetupUi : ConsoleUi<CustomBattleSettings>
    {
        public static ILocFile _locFile = Loc.GetFile ("CustomBattles_SetupUI");

        /// <summary>
        /// Null when no popup is open; PopThisUp and DeactivatePopup keep it to a single entry.
        /// </summary>
        private IConsoleUi _poppedUp = null;

        public CustomBattleSetupUi (CustomBattleSettings focus) : base(focus)
        {
        }

        protected override ConsoleWindow BuildInterface (string suggestedName = "")
        {
            ConsoleWindow window = NewWindow( 0, _locFile.Get ("WindowTitle", "Battle setup"), WindowSizing.GetLhs());
            window.DisplayTextPrompt = false;

            window.SetMultipleTabs( new CustomBattleMainTab( this, window, _focus ),
                                    new CustomBattleRulesTab( this, window, _focus ),
                                    new CustomBattleTeamsTab( this, window, _focus ));

            return window;
        }

        //close all our popups when the user leaves the screen
        public override void OnDeactivateGui ()
        {
            base.OnDeactivateGui ();
            DeactivatePopup();
        }

        //pops a ui up on top of this one
        public void PopThisUp( IConsoleUi ui )
        {
            // Closes any popup that is already open, so opening a second one replaces the first
            // instead of stacking.
            DeactivatePopup();
            _poppedUp = ui;
            _poppedUp.ActivateGui( GuiActivateType.Push );
        }

        //closes the popped up ui
        public void DeactivatePopup()
        {
            if( _poppedUp != null )
            {
                _poppedUp.DeactivateGui();
                // Cleared after deactivation, so RebuildPopup and later calls see that no popup is
                // open.
                _poppedUp = null;
            }
        }

        public void RebuildPopup()
        {
            if( _poppedUp != null)
                _poppedUp.TriggerRebuild();
        }
    }
}
