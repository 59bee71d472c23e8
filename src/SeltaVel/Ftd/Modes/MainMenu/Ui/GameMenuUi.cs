/*
 * Chooses and builds the in-game menu window for the current game. BuildInterface reads the game
 * type from GAME_STATE and, for instances, the flags on InstanceSpecification's header. It then
 * makes one window holding a mode-specific tab followed by ExtrasTab. Every branch sets the same
 * three window options and uses the same rectangle, so the branches differ only in title key and
 * tab set. Custom battle is the one mode without ExtrasTab, and any game type or header not
 * matched throws NotImplementedException. SetGuiSettings marks the UI as pausing play and allowing
 * sidebars.
 */
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Modes.MainMenu.Ui
{
	public class GameMenuUi : ConsoleUi<global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu>
    {
        /// <summary>
        /// Loc file for the window titles, shared across instances and set once by the static
        /// constructor.
        /// </summary>
        public static ILocFile _locFile;

        static GameMenuUi()
        {
            _locFile = Loc.GetFile("Menu_GameMenuUI");
        }

        /// <summary>
        /// Only passes the menu focus to the base; the tabs receive it as _focus when
        /// BuildInterface runs.
        /// </summary>
        public GameMenuUi(global::SeltaVel.Ftd.Modes.MainMenu.Ui.MainMenu focus) : base(focus)
        {
        }

        public override void SetGuiSettings()
        {
            // The base settings are applied first, so these two assignments take effect over
            // whatever the base sets.
            base.SetGuiSettings();
            this.GuiSettings.PausesPlay = true;
            this.GuiSettings.AllowSidebars = true;
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            enumGameType instanceType = GAME_STATE.GetGameType();
            ConsoleWindow window;

            // A local function, so each branch gets a new rectangle with the same position and
            // size rather than sharing one object.
            ScaledRectangle BoundaryRectangle() => new ScaledRectangle(10, 10, 380, 780);

            // Tutorial, qualification and world editor are told apart by game type alone; only the
            // instance type goes on to read the header.
            if (instanceType == enumGameType.tutorial)
            {
                window = this.NewWindow(0, _locFile.Get("WindowTitle_Tutorial", "Tutorial", true), BoundaryRectangle());
                window.DisplayStoreForLaterButton = false;
                window.DisplayTextPrompt = false;
                window.DisplayAnImage = true;
                window.SetMultipleTabs(new SuperScreen[]
                {
                    new TutorialTab(window, _focus),
                    new ExtrasTab(window, _focus)
                });
            }
            else if (instanceType == enumGameType.qualification)
            {
                window = this.NewWindow(0, _locFile.Get("WindowTitle_Qualification", "Qualification", true), BoundaryRectangle());
                window.DisplayStoreForLaterButton = false;
                window.DisplayTextPrompt = false;
                window.DisplayAnImage = true;
                window.SetMultipleTabs(new SuperScreen[]
                {
                    new QualificationModeTab(window, _focus),
                    new ExtrasTab(window, _focus)
                });
            }
            else if (instanceType == enumGameType.worldeditor)
            {
                // The world editor window has its own title key, though its fallback text is the
                // same as the tutorial's.
                window = this.NewWindow(0, _locFile.Get("WindowTitle_Tutorial_WorldEditor", "Tutorial", true), BoundaryRectangle());
                window.DisplayStoreForLaterButton = false;
                window.DisplayTextPrompt = false;
                window.DisplayAnImage = true;
                window.SetMultipleTabs(new SuperScreen[]
                {
                    new WorldEditorTab(window, _focus),
                    new ExtrasTab(window, _focus)
                });

            }
            else if (instanceType == enumGameType.instance)
            {
                // The header flags are tested in this order, and the first true one wins. If a
                // header sets both IsAdventure and IsAnyCampaign, for example, the adventure
                // window is built.
                if (InstanceSpecification.i.Header.IsAdventure)
                {
                    window = this.NewWindow(0, _locFile.Get("WindowTitle_Adventure", "Adventure", true), BoundaryRectangle());
                    window.DisplayStoreForLaterButton = false;
                    window.DisplayTextPrompt = false;
                    window.DisplayAnImage = true;
                    window.SetMultipleTabs(new SuperScreen[]
                    {
                        new AdventureModeTab(window, this._focus),
                        new ExtrasTab(window, _focus)

                    });
                }
                else if (InstanceSpecification.i.Header.IsMultiplayerMap)
                {
                    window = this.NewWindow(0, _locFile.Get("WindowTitle_Multiplayer", "Multiplayer", true), BoundaryRectangle());
                    window.DisplayStoreForLaterButton = false;
                    window.DisplayTextPrompt = false;
                    window.DisplayAnImage = true;
                    window.SetMultipleTabs(new SuperScreen[]
                    {
                        new MultiplayerTab(window, this._focus),
                        new ExtrasTab(window, _focus)
                    });
                }
                else if (InstanceSpecification.i.Header.IsAnyCampaign)
                {
                    window = this.NewWindow(0, _locFile.Get("WindowTitle_Campaign", "Campaign", true), BoundaryRectangle());
                    window.DisplayStoreForLaterButton = false;
                    window.DisplayTextPrompt = false;
                    window.DisplayAnImage = true;
                    window.SetMultipleTabs(new SuperScreen[]
                    {
                        new CampaignTab(window, this._focus),
                        new ExtrasTab(window, _focus)

                    });
                }
                else if (InstanceSpecification.i.Header.IsSinglePlayerDesigner)
                {
                    window = this.NewWindow(0, _locFile.Get("WindowTitle_Creative", "Creative mode", true), BoundaryRectangle());
                    window.DisplayStoreForLaterButton = false;
                    window.DisplayTextPrompt = false;
                    window.DisplayAnImage = true;
                    window.SetMultipleTabs(new SuperScreen[]
                    {
                        new DesignerTab(window, this._focus),
                        new ExtrasTab(window, _focus)

                    });
                }
                else if (InstanceSpecification.i.Header.IsSinglePlayerMission)
                {
                    window = this.NewWindow(0, _locFile.Get("WindowTitle_Mission", "Mission", true), BoundaryRectangle());
                    window.DisplayStoreForLaterButton = false;
                    window.DisplayTextPrompt = false;
                    window.DisplayAnImage = true;
                    window.SetMultipleTabs(new SuperScreen[]
                    {
                        new StoryMissionTab(window, this._focus),
                        new ExtrasTab(window, _focus)

                    });
                }
                else if (InstanceSpecification.i.Header.IsCustomBattle)
                {
                    // Custom battle gets a single tab, so its menu has no shortcuts tab.
                    window = this.NewWindow(0, _locFile.Get("WindowTitle_Custom", "Custom battle", true), BoundaryRectangle());
                    window.DisplayStoreForLaterButton = false;
                    window.DisplayTextPrompt = false;
                    window.DisplayAnImage = true;
                    window.SetMultipleTabs(new SuperScreen[]
                    {
                        new CustomBattleTab(window, this._focus)
                    });
                }
                else
                    throw new System.NotImplementedException("Unknown mode");
            }
            else
                throw new System.NotImplementedException("Unknown mode");

            // Every path that gets here has assigned window, since each unmatched case throws.
            return window;
        }
    }
}
