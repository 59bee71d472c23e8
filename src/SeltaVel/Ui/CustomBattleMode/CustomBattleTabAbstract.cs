/*
 * Base for the custom battle setup tabs. It keeps the owning CustomBattleSetupUi and forwards
 * popup open, close and rebuild requests to it, so every derived tab works with that parent's
 * single popup.
 */
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ui.CustomBattleMode
{
    public abstract class CustomBattleTabAbstract : SuperScreen<CustomBattleSettings>
    {
        private CustomBattleSetupUi _parentUi;

        public CustomBattleTabAbstract( CustomBattleSetupUi parent, ConsoleWindow window, CustomBattleSettings focus):base(window, focus)
        {
            _parentUi = parent;
        }

        protected void PopThisUp( IConsoleUi ui )
        {
            _parentUi.PopThisUp( ui );
        }

        protected void DeactivatePopup()
        {
            _parentUi.DeactivatePopup();
        }

        protected void RebuildPopup()
        {
            _parentUi.RebuildPopup ();
        }

        protected void RebuildScreenAndPopup()
        {
            // The popup is rebuilt before this tab's own screen.
            RebuildPopup();
            TriggerScreenRebuild();
        }
    }
}
