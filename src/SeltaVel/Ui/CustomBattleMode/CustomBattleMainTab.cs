/*
 * Builds the main tab of the custom battle setup window. It holds a start button, save and load
 * buttons tied to the custom battle settings folder, sliders for team spacing and board position,
 * and resource controls. Each control reads and writes the `_focus` settings object it was handed
 * at build time. Loading a file replaces that object, pushes it into the progression state and
 * reinitialises that state. It then closes every UI and opens a fresh setup window built on the
 * loaded settings. All text comes from one static loc file fetched in the static constructor.
 */
using Assets.Scripts.Persistence;
using SeltaVel.Ftd.Modes.CustomBattleMode;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using Assets.Scripts.Gui;

namespace SeltaVel.Ui.CustomBattleMode
{
    public class CustomBattleMainTab : CustomBattleTabAbstract
    {
        /// <summary>
        /// Shared by every instance; the static constructor assigns it before any instance member
        /// can call `Get` on it.
        /// </summary>
        public static ILocFile _locFile;

        public override Content Name => new(_locFile.Get("WindowTitle", "Main", true), new ToolTip(_locFile.Get("WindowTitle_Tip", "Set global settings and start the battle", true), 200));
        
        static CustomBattleMainTab()
        {
            _locFile = Loc.GetFile("CustomBattles_Tab_Main");
        }

        public CustomBattleMainTab(CustomBattleSetupUi parent, ConsoleWindow window, CustomBattleSettings focus) : base(parent, window, focus)
        {
        }

        /// <summary>
        /// Creates each header followed by the segments it introduces; every interpretter captures
        /// the current `_focus` when it is created.
        /// </summary>
        public override void Build()
        {
            CreateHeader(_locFile.Get("Header_Main", "Main", true), new ToolTip(_locFile.Get("Header_Main_Tip", "Start the battle or save or load all battle settings", true), 200));
            var startSegment = CreateStandardSegment();
            // Deactivates the popup and closes all UIs before starting the battle, so the setup
            // screens are gone once the progression state starts.
            startSegment.AddInterpretter(SubjectiveButton<CustomBattleSettings>.Quick(_focus, _locFile.Get("Button_Start", "Start", true), new ToolTip(_locFile.Get("Button_Start_Tip", "Start the battle", true),200), settings =>
            {
                DeactivatePopup();
                GuiDisplayer.GetSingleton().CloseAllUis();
                CustomBattleModeProgression.State.Start();
            }));
            
            // Fetched once per build and captured by both the save and the load callbacks, so both
            // work on the same folder.
            CustomBattleSettingsFolder folder = GameFolders.GetCustomBattleSettingsFolder();
            
            var saveLoadSegment = CreateStandardHorizontalSegment();
            saveLoadSegment.AddInterpretter(SubjectiveButton<CustomBattleSettings>.Quick(_focus, _locFile.Get("Button_Save", "Save", true), new ToolTip(_locFile.Get("Button_Save_Tip", "Save the current custom battle settings to a file", true), 200), settings =>
            {

                // The completion callback is empty, so nothing in this tab reacts once the save
                // popup closes.
                GuiPopUp.Instance.Add(new PopupTreeViewSave<CustomBattleSettings>(_locFile.Get("Popup_SaveSettings", "Save settings", true),  FtdGuiUtils.GetFileBrowserFor<CustomBattleSettingsFile, CustomBattleSettingsFolder>(folder), (s,b)=>{}, _focus,_locFile.Get("Popup_SaveSettings_Filename", "Filename", true)));
            }));

            

            saveLoadSegment.AddInterpretter(SubjectiveButton<CustomBattleSettings>.Quick(_focus, _locFile.Get("Button_Load", "Load", true), new ToolTip(_locFile.Get("Button_Load_Tip", "Load the settings from a file", true), 200), settings =>
            {
                GuiPopUp.Instance.Add(new PopupTreeView(_locFile.Get("Popup_LoadSettings", "Load settings", true),
                    FtdGuiUtils.GetFileBrowserFor<CustomBattleSettingsFile, CustomBattleSettingsFolder>(folder),
                    (s, b) =>
                    {
                        // Does nothing when the popup's flag is false, leaving the current
                        // settings untouched.
                        if (!b) return;
                        // Loads file `s` from the folder; `_focus` and the progression state's
                        // settings then both refer to this loaded object.
                        CustomBattleSettings load = folder.GetFile(s, true).Load();
                        _focus = load;
                        CustomBattleModeProgression.State.Settings = load;
                        // Reinitialises the progression state after its settings have been
                        // swapped, so it works from the loaded values.
                        CustomBattleModeProgression.State.Init();
                        DeactivatePopup();
                        // The existing controls captured the old settings object when they were
                        // built, so all UIs are closed and a new setup window is opened on the
                        // loaded settings.
                        GuiDisplayer.GetSingleton().CloseAllUis();
                        CustomBattleSetupUi ui = new CustomBattleSetupUi(CustomBattleModeProgression.State.Settings);
                        ui.ActivateGui(SeltaVel.Ui.Displayer.GuiActivateType.Activation);
                    })
                );
                
            }));
            CreateHeader(_locFile.Get("Header_BattleLocation", "Battle location", true), new ToolTip(_locFile.Get("Header_BattleLocation_Tip", "General settings for the spawn location of all vehicles", true),200));
            
            var spawnDistanceSegment = CreateStandardHorizontalSegment();
            // Spacing slider runs from 1 to 10000 in steps of 1 and writes
            // `SpawnDistanceBetweenTeams`, which `CustomBattleSettings` uses as the diameter of
            // the spawn circle.
            spawnDistanceSegment.AddInterpretter(SubjectiveFloatClampedWithBar<CustomBattleSettings>.Quick(_focus, 1, 10000, 1, M.m<CustomBattleSettings>(settings => settings.SpawnDistanceBetweenTeams), _locFile.Get("Bar_OpposingTeamsSpawnMeters", "Opposing teams spawn {0} meters apart", true),
                (settings, f) => settings.SpawnDistanceBetweenTeams = f, new ToolTip(_locFile.Get("Bar_OpposingTeamsSpawnMeters_Tip", "Teams spawn evenly spaced on a circle with this diameter", true), 200)));

            var locationSegment = CreateStandardHorizontalSegment();
            // East position is clamped between 0 and the board's east-west section count, in 0.1
            // steps, so a value such as 2.3 falls inside a section rather than on its edge.
            locationSegment.AddInterpretter(
                SubjectiveFloatClampedWithBar<CustomBattleSettings>.Quick(_focus, 0,
                    WorldSpecification.i.BoardLayout.EastWestBoardSectionCount, 0.1f, 
                    M.m<CustomBattleSettings>(settings => settings.BoardSectionEast), _locFile.Get("Bar_TilesEast", "{0} tiles east", true),
                    (settings, f) => { settings.BoardSectionEast = f; }
                    , new ToolTip(_locFile.Get("Bar_TilesEast_Tip", "Choose where on the planet the vehicles spawn", true), 200)));
            // Same scheme as the east slider, bounded by the north-south section count.
            locationSegment.AddInterpretter(
                SubjectiveFloatClampedWithBar<CustomBattleSettings>.Quick(_focus, 0,
                    WorldSpecification.i.BoardLayout.NorthSouthBoardSectionCount, 0.1f, 
                    M.m<CustomBattleSettings>(settings => settings.BoardSectionNorth), _locFile.Get("Bar_TilesNorth", "{0} tiles north", true),
                    (settings, f) => { settings.BoardSectionNorth = f; }
                    , new ToolTip(_locFile.Get("Bar_TilesNorth_Tip", "Choose where on the planet the vehicles spawn", true), 200)));

            // The lambda ignores its argument; the camera move is delegated entirely to the
            // progression state.
            locationSegment.AddInterpretter(SubjectiveButton<CustomBattleSettings>.Quick(_focus,_locFile.Get("Button_PreviewLocation", "Preview location", true), new ToolTip(_locFile.Get("Button_PreviewLocation_Tip", "Move the camera to the selected position on the planet", true),200),
                s =>
                {
                    //set the current position to this
                    CustomBattleModeProgression.State.SetMainframePosition();
                }));
            
            
            
            CreateHeader(_locFile.Get("Header_Resources", "Resources", true), new ToolTip(_locFile.Get("Header_Resources_Tip", "Settings for the resources that the teams spawn with", true), 200));

            var materialsSegment = CreateStandardHorizontalSegment();
            // Stores the new toggle value and then rebuilds the popup.
            materialsSegment.AddInterpretter(SubjectiveToggle<CustomBattleSettings>
                .Quick(_focus, _locFile.Get("Toggle_SymmetricMaterials", "Symmetric materials", true), new ToolTip(_locFile.Get("Toggle_SymmetricMaterials_Tip", "If enabled, all teams get the same number of materials to start with", true),200), (s, b) =>
                {
                    s.SymmetricMaterial = b;
                    RebuildPopup();
                }, (s) => s.SymmetricMaterial));

            // Material slider runs from 0 to 1,000,000 in steps of 1 and is shown faded whenever
            // symmetric materials is switched off.
            materialsSegment.AddInterpretter(SubjectiveFloatClampedWithBar<CustomBattleSettings>
                .Quick(_focus, 0f, 1e+06f, 1f, M.m<CustomBattleSettings>(s => s.MaterialsPerTeam),
                    _locFile.Get("Bar_MaterialPerTeam", "{0} material per team", true), (s, f) => s.MaterialsPerTeam = f, new ToolTip(_locFile.Get("Bar_MaterialPerTeam_Tip", "The material available to each team to use during the battle", true),200)))
                .FadeOut = M.m<CustomBattleSettings>(s => !s.SymmetricMaterial);

            var salvageSegment = CreateStandardSegment();

            // Salvage ratio runs from 0 to 1 in 0.01 steps; for example, 0.25 is shown as "0.25
            // salvage per destroyed material".
            salvageSegment.AddInterpretter(
                SubjectiveFloatClampedWithBar<CustomBattleSettings>.Quick(_focus, 0, 1, 0.01f, M.m<CustomBattleSettings>(s => s.ResourceDrop),
                    _locFile.Get("Bar_SalvagePerDestroyedMaterial", "{0} salvage per destroyed material", true), 
                    (s, f)=>s.ResourceDrop = f, 
                    new ToolTip(_locFile.Get("Bar_SalvagePerDestroyedMaterial_Tip", "Set the amount of resources the vehicles get from destroying enemy vehicles", true),200)));
        }
    }
}
