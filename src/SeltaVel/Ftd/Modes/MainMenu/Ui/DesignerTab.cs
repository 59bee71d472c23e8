/*
 * Builds the designer tab of the in-game menu. It is a column of icon buttons whose callbacks act
 * on the MainMenu focus, ending with a block that depends on two static flags in
 * MainMenuSpecialOptions. The loc file is loaded once in the static constructor. Both the
 * constructor, for the tab title, and Build, for every label and tooltip, read from it. Build adds
 * the buttons in display order and finishes with Done. The tutorial check and the queued-mission
 * check are made when Build runs, so a later change to either shows only when the tab is built
 * again.
 */
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
    public class DesignerTab : MainMenuAbstractTab
    {
        /// <summary>
        /// Shared by every DesignerTab instance and set once per type, not per tab.
        /// </summary>
        public static ILocFile _locFile;

        /// <summary>
        /// Runs once before the type is first used, so _locFile is ready before the instance
        /// constructor or Build reads it.
        /// </summary>
        static DesignerTab()
        {
            _locFile = Loc.GetFile("Menu_GameMenu_Designer");
        }

        public DesignerTab(ConsoleWindow window, global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu focus) : base(window, focus)
        {
            // The title and its tooltip are fixed here at construction, unlike the buttons, which
            // are only created in Build.
            this.Name = new Content(_locFile.Get("WindowTitle", "Designer", true), new ToolTip(_locFile.Get("WindowTitle_Tip", "Core options are here", true), 200f));
        }

        public override void Build()
        {
            // Each text below is fetched from the loc file by key, with the English wording passed
            // alongside it.
            this.ModeDescription(_locFile.Get("ModeDescription", "Design with unlimited resource. Save and load designs via this menu. Use <color=cyan>X</color> to spawn in opponents.", true));
            // Resume only closes this console window and calls nothing on the menu.
            this.Button<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_Resume", "Resume", true), _locFile.Get("Button_Resume_Tip", "Return to designer", true), R_Icons.MenuResume.Get(), (global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu I) => this.Window.CloseWindow()));
            this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_SaveVehicle", "Save vehicle", true), _locFile.Get("Button_SaveVehicle_Tip", "Save your vehicle to a blueprint file", true), R_Icons.MenuSaveVehicle.Get(), (I) => I.SaveVehicle()));
            this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_LoadVehicle", "Load vehicle", true), _locFile.Get("Button_LoadVehicle_Tip", "Load your vehicle from a blueprint file", true), R_Icons.MenuLoadVehicle.Get(), (I) => I.LoadVehicle()));
            // Follows the Save and Load pair, before the manual and build guide buttons are added.
            this.EndHorizontalButton();
            this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("ButtonManual", "Open manual", true), _locFile.Get("ButtonManual_Tip", "Open the manual to read about the game's core systems", true), R_Icons.MenuOpenManual.Get(), (I) => I.OpenManual()));
            this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_BuildGuide", "Open build guide", true), _locFile.Get("Button_BuildGuide_Tip", "Open the build guide to view step by step instructions on how to build everything", true), R_Icons.MenuOpenBuildGuide.Get(), (I) => I.OpenBuildGuide()));
            this.Button<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_Options", "Options", true), _locFile.Get("Button_Options_Tip", "Open the options panel", true), R_Icons.MenuOptions.Get(), (I) => I.OpenOptions()));
            this.Button<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_Restart", "Restart designer", true), _locFile.Get("Button_Restart_Tip", "Restart the designer instance (you'll lose any unsaved vehicles)", true), R_Icons.MenuRestart.Get(), (I) =>
            {
                // Asks for the restart first and then closes this window, so the menu does not
                // stay open once the restart has been requested.
                I.RestartDesigner();
                Window.CloseWindow();
            }));
            this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_DestroyAllVehicles", "Destroy all vehicles", true), _locFile.Get("Button_DestroyAllVehicles_Tip", "Destroy all vehicles. You'll lose any unsaved changes.", true), R_Icons.MenuDestroyAllVehicles.Get(), (I) => I.DestroyAllVehicles()));
            this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_DestroyEnemyVehicles", "Destroy enemy vehicles", true), _locFile.Get("Button_DestroyEnemyVehicles_Tip", "Destroy just enemy vehicles.", true), R_Icons.MenuDestroyEnemyVehicles.Get(), (I) => I.DestoryEnemyVehicles()));
            this.EndHorizontalButton();

            // When a knowledge stub is set, the tab offers two ways to leave that differ only in
            // the status written to the stub. Otherwise it offers Main menu plus one more button
            // chosen by the mission check.
            if (MainMenuSpecialOptions.KnowledgeStub != null)
            {
                this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_NextTutorial", "Next tutorial", true), _locFile.Get("Button_NextTutorial_Tip", "Leave designer and begin next tutorial segment", true), R_Icons.MenuReturnToMainMenu.Get(), (I) =>
                {
                    // The stub is read again when the button is clicked, not captured when Build
                    // runs. Done marks the segment complete, and the leave call passes false,
                    // unlike the plain Main menu button below.
                    MainMenuSpecialOptions.KnowledgeStub.KnowledgeGuideStatus = global::SeltaVel.Ftd.LearningMaterial.KnowledgeGuideState.Done;
                    I.ReturnToMainMenu(false);
                }));
                this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_MaybeLater", "<i>...maybe later</i>", true), _locFile.Get("Button_MaybeLater_Tip", "Leave designer without flagging this tutorial segment as being completed", true), R_Icons.MenuReturnToMainMenu.Get(), (I) =>
                {
                    // Same exit as Next tutorial, but it records Tired, so the segment is left
                    // without being flagged as done.
                    MainMenuSpecialOptions.KnowledgeStub.KnowledgeGuideStatus = global::SeltaVel.Ftd.LearningMaterial.KnowledgeGuideState.Tired;
                    I.ReturnToMainMenu(false);
                }));
            } else
            {
                this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_MainMenu", "Main menu", true), _locFile.Get("Button_MainMenu_Tip", "Return to main menu", true), R_Icons.MenuReturnToMainMenu.Get(), (I) => I.ReturnToMainMenu(true)));

                // Only one of these two buttons appears: Return to mission setup when a mission is
                // queued, and Load campaign otherwise.
                if (MainMenuSpecialOptions.IsAMissionQueued)
                {
                    this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_ReturnToSetup", "Return to mission setup", true), _locFile.Get("Button_ReturnToSetup_Tip", "Return to the mission setup you just left", true), R_Icons.MenuMissionSetup.Get(), (I) => I.ReturnToMissionSetup()));
                } else
                {
                    this.ButtonHorizontal<SubjectiveButtonWithSeparateIcon<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>>(this.B(_locFile.Get("Button_LoadCampaign", "Load campaign", true), _locFile.Get("Button_LoadCampaign_Tip", "Load a campaign save", true), R_Icons.MenuLoadCampaign.Get(), (I) => I.LoadCampaign()));
                }
            }


            // Called last, after every button for the chosen branch has been added.
            this.Done(true);
        }
    }
}
