/*
 * Builds the Multiplayer tab of the main menu: two buttons whose lambdas call HostMultiplayer and
 * JoinMultiplayer on the MainMenu passed in as focus, with all text from the
 * Menu_MainMenu_Multiplayer localisation file.
 */
namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Ui.Consoles;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
    using SeltaVel.Ui.Consoles.Styles;
    using SeltaVel.Ui.Tips;
    using UnityEngine;

    public class MainMenuMultiplayerTab : MainMenuAbstractTab
    {
        public static ILocFile _locFile = Loc.GetFile("Menu_MainMenu_Multiplayer");

        public MainMenuMultiplayerTab(ConsoleWindow window, SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu focus) : base(window, focus)
        {
            base.Name = new Content(_locFile.Get("WindowTitle", "Multiplayer", true), new ToolTip(_locFile.Get("WindowTitle_Tip", "Play co-op or against friends in various game modes.", true), 200f));
        }

        public override void Build()
        {
            base.Button<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_Host", "Host multiplayer", true), _locFile.Get("Button_Host_Tip", "Host a multiplayer game", true), R_Icons.MenuHostMultiplayer.Get(), i => i.HostMultiplayer()));
            base.Button<SubjectiveButtonWithSeparateIcon<SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(B(_locFile.Get("Button_Join", "Join multiplayer", true), _locFile.Get("Button_Join_Tip", "Join a multiplayer game", true), R_Icons.MenuJoinMultiplayer.Get(), i => i.JoinMultiplayer()));
            // Five CreateSpace calls, all with argument 0, follow the two buttons before
            // Done(true) finishes the build.
            base.CreateSpace(0);
            base.CreateSpace(0);
            base.CreateSpace(0);
            base.CreateSpace(0);
            base.CreateSpace(0);
            this.Done(true);
        }
    }
}
