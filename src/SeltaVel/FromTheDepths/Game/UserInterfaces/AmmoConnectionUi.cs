/*
 * Builds the console window where the player links the ammo intakes of a gun to ammo controllers,
 * working on an AmmoConnection that gets a back reference to this window when the window is
 * created. The window shows an explanation, then one table of controllers, or two when the focus
 * sits on a sub-construct. Below that are buttons that step through intakes, assign intakes to the
 * selected controller, or disconnect them, and each button calls a method on the focus. Closing
 * the window is passed on to the focus's FocusSystem. Every late update while the window is open
 * calls the focus's RunLateUpdateAndAddMarkers.
 */
using SeltaVel.Ftd.Avatar;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
    public class AmmoConnectionUi : ConsoleUi<AmmoConnection>
    {
        /// <summary>
        /// Shared by every instance and loaded once by the static constructor; the two instruction
        /// classes load the same localisation file name.
        /// </summary>
        public static ILocFile _locFile;
        
        static AmmoConnectionUi()
        {
            _locFile = Loc.GetFile("APS_AmmoConnectionGui");
        }

        public AmmoConnectionUi(AmmoConnection focus) : base(focus)
        {
            // Gives the focus a reference back to the window that is showing it.
            focus.Ui = this;
        }

        public override void SetGuiSettings()
        {
            base.SetGuiSettings();
            // Set after the base call, so this value wins over anything the base sets.
            GuiSettings.QGui = true;
        }

        public override void OnDeactivateGui()
        {
            base.OnDeactivateGui();
            _focus.FocusSystem.OnDeactivateGui();
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // The key map supplies the player's current bindings for the rotate-camera keys, which
            // fill the {0} and {1} placeholders in the title.
            var keyMap = ProfileManager.Instance.GetModule<FtdKeyMap>();
            var window = NewWindow(0, _locFile.Format("AreaTitle_Connect", "Connect ammo intakes (hold <b>{0}</b> or <b>{1}</b> to rotate camera)",
                keyMap.GetKeyDef(KeyInputsFtd.Rotate_Camera_Left), keyMap.GetKeyDef(KeyInputsFtd.Rotate_Camera_Right)), WindowSizing.GetLhs());
            window.DisplayTextPrompt = false;
            
            var description = window.Screen.CreateStandardSegment();
            var infoDisplay = description.AddInterpretter(StringDisplay.Quick(_locFile.Get("ConnectInfo", "Use this interface to link the ammo intakes on your gun to the ammo controllers (that define the shells)")));
            description.SpaceAbove = 30;
            infoDisplay.WrapText = true;

            // On a sub-construct both the sub-construct's (ImmediateC) and the top-level
            // construct's controllers can be chosen, so two tables are built; otherwise only the
            // top-level table is built.
            if (_focus.IsSubConstructable)
            {
                var subConstructTable = GetTable(window, _locFile.Get("Label_Controllers", "Ammo controllers on our sub-construct"),
                    _focus.ImmediateC.iBlockTypeStorageSpecific.AmmoControllerStore.Blocks);
                var topLevelTable = GetTable(window, _locFile.Get("Label_ControllersConstruct", "Ammo controllers on our construct"),
                    _focus.TopLevelC.iBlockTypeStorageSpecific.AmmoControllerStore.Blocks);
            }
            else
            {
                var table = GetTable(window, _locFile.Get("Label_ControllersConstruct2", "Ammo controllers on our construct"),
                    _focus.TopLevelC.iBlockTypeStorageSpecific.AmmoControllerStore.Blocks);
            }
            
            window.Screen.CreateSpace();
            var intakeButtons = window.Screen.CreateStandardHorizontalSegment();

            // Both buttons hand the choice of which intake to show next to the focus, in turn
            // through all intakes or only through unassigned ones.
            intakeButtons.AddInterpretter(SubjectiveButton<AmmoConnection>.Quick(_focus, _locFile.Get("Button_NextIntake", "Next intake"), null, I =>
            {
                I.NextIntake();
            }));

            intakeButtons.AddInterpretter(SubjectiveButton<AmmoConnection>.Quick(_focus, _locFile.Get("Button_NextUnassignedIntake", "Select unassigned intake"), null, I =>
            {
                I.NextUnassignedIntake();
            }));
            
            window.Screen.CreateSpace();
            var assignButtons = window.Screen.CreateStandardHorizontalSegment();
            assignButtons.SpaceBelow = 30;

            var assignUnassignedButton = assignButtons.AddInterpretter(SubjectiveButton<AmmoConnection>.Quick(_focus, _locFile.Get("Button_AssignAll", "Assign <b>unassigned</b> intakes to this ammo controller"), null,
                I => I.ForceUnassignedToThis()));
            
            // The lambda reads the focus each time it is evaluated, so the button appears and
            // disappears as a controller is selected or cleared.
            assignUnassignedButton.SetConditionalDisplayFunction(() => _focus.CurrentlySelectedController != null);
            

            var assignAllButton = assignButtons.AddInterpretter(SubjectiveButton<AmmoConnection>.Quick(_focus, _locFile.Get("Button_ForceAssign", "Assign <b>all</b> intakes to this ammo controller"), null,
                I => I.ForceAllToThis()));
            
            assignAllButton.SetConditionalDisplayFunction(() => _focus.CurrentlySelectedController != null);
            

            // Unlike the assign buttons, this one has no display condition, so it is shown with or
            // without a selected controller.
            var disconnectAllButton = assignButtons.AddInterpretter(SubjectiveButton<AmmoConnection>.Quick(_focus, _locFile.Get("Button_DisconnectAll", "Disconnect all intakes from their ammo controller"), null,
                I => I.DisconnectAll()));

            return window;
        }
        
        /// <summary>
        /// Adds a titled one-column table with one row per controller, each row built by the
        /// focus's GetControllerData, followed by an Unlink toggle. An empty list gets only a "no
        /// ammo customisers" message and no Unlink toggle.
        /// </summary>
        private ScreenSegmentTable GetTable(ConsoleWindow window, string text, System.Collections.Generic.List<AdvAmmoController> blocks)
        {
            var table = window.Screen.CreateTableSegment(1, 30);
            table.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
            table.NameWhereApplicable = text;
            table.SpaceAbove = 30;
            table.SqueezeTable = false;

            if (blocks.Count > 0)
            {
                foreach (var controller in blocks)
                {
                    table.AddInterpretter(_focus.GetControllerData(controller));
                }

                // The setter ignores the new bool, so any click clears the selection. The toggle
                // shows as on exactly while no controller is selected.
                var unlinkToggle = table.AddInterpretter(SubjectiveToggle<AmmoConnection>.Quick(_focus, _locFile.Get("Unlink", "<i>Unlink</i>"), null,
                    (I, b) => I.CurrentlySelectedController = null, I => I.CurrentlySelectedController == null));
                // Hovering the toggle calls the focus's UnlinkHovered.
                unlinkToggle.MouseOverFunction = I => _focus.UnlinkHovered();
            }
            else
            {
                table.AddInterpretter(StringDisplay.Quick(_locFile.Get("NoAmmoCustomisers", "There are no ammo customisers")));
            }

            return table;
        }

        public override void LateUpdateWhenActive()
        {
            base.LateUpdateWhenActive();
            // Runs after the base update each frame the window is active.
            _focus.RunLateUpdateAndAddMarkers();
        }
    }
}
