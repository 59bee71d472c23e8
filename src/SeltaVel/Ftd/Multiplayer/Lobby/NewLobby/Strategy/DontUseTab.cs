/*
 * Adds a final tab to the blueprint selector. Selecting it unassigns the force's design, setting
 * it to NoLinkage, and then closes the selector window.
 */
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Multiplayer.Lobby.Strategy;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
namespace SeltaVel.Ftd.Multiplayer.Lobby.NewLobby.Strategy
{
    public class DontUseTab : BaseTab
    {
        /// <summary>
        /// Hides the base class's static of the same name, so the Get calls in this class read this
        /// tab's own localisation file.
        /// </summary>
        public new static ILocFile _locFile;
        public DontUseTab(ConsoleWindow window, UnitSelector focus) : base(window, focus)
        {
            this.Name = new Content(_locFile.Get("Tab_DontUse", "<color=red>Don't use</color>", true), new ToolTip(_locFile.Get("Tab_DontUse_Tip", "Remove this force entirely", true), 200f));
        }

        /// <summary>
        /// Selecting this tab acts at once instead of showing content: the design change is issued
        /// first, then the governing interface is deactivated.
        /// </summary>
        public override System.Action OnSelectTab => () =>
        {
            this._focus.Lobby.Commands.ChangeForceDesign(this._focus.Force, FactionObjectId.NoLinkage);
            this.Window._governingUi.DeactivateGui(GuiDeactivateType.Standard);
        };

        static DontUseTab()
        {
            _locFile = Loc.GetFile("Multiplayer_UnitSelectorUI_DontUseTab");
        }
    }
}
