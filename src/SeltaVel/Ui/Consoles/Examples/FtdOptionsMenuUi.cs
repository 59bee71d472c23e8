/*
 * Extends the shared options window with this game's screens: two key-mapping screens, plus build,
 * miscellaneous and game-configuration panels. A campaign editing panel is added only when the
 * player is in charge of the current campaign. Each screen is bound to a module fetched from
 * ProfileManager, and when the GUI closes any campaign panel applies its changes to the running
 * campaign.
 */
using SeltaVel.Core.Enumerations;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Examples.OptionsMenu;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Examples 
{
    public class FtdOptionsMenuUi : OptionsMenuUi
    {
        public static ILocFile _locFile;

        /// <summary>
        /// Loads the localisation file once, before the type is first used, so every instance
        /// shares it.
        /// </summary>
        static FtdOptionsMenuUi()
        {
            _locFile = Loc.GetFile("Options_MenuUI");
        }

        public FtdOptionsMenuUi(OptionsMenu focus) : base(focus)
        {
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // The base window and its screens come first; the screens below are appended after
            // them.
            var cw = base.BuildInterface(suggestedName);
            
            // FTD Key Mapping
            KeyMappingUi<KeyInputsFtd> keyMappingUi = new KeyMappingUi<KeyInputsFtd>(cw, ProfileManager.Instance.GetModule<FtdKeyMap>(), 114, (i) => (KeyInputsFtd) i);
            cw.AllScreens.Add(keyMappingUi);

            // Vehicle Key Mapping
            KeyMappingUi<KeyInputsForVehicles> vehicleMappingUi = new KeyMappingUi<KeyInputsForVehicles>(cw, ProfileManager.Instance.GetModule<VehicleKeyMap>(), 48, (i) => (KeyInputsForVehicles) i);
            // Only the vehicle mapping is given a localised name here; the game key mapping keeps
            // whatever name KeyMappingUi gives it.
            vehicleMappingUi.Name = new Content(_locFile.Get("Section_VehicleKeyMapping", "Vehicle Key mapping", true), new ToolTip(_locFile.Get("Section_VehicleKeyMapping_Tip", "Change the key mapping for the control of vehicles.", true), 200f));
            cw.AllScreens.Add(vehicleMappingUi);

            cw.AllScreens.Add(new FtdBuildPanel(cw, SeltaVel.PlayerProfiles.ProfileManager.Instance.GetModule<SeltaVel.PlayerProfiles.MBuild_Ftd>()));
            cw.AllScreens.Add(new MiscFtdPanel(cw, new MiscFtd(SeltaVel.PlayerProfiles.ProfileManager.Instance.GetModule<SeltaVel.PlayerProfiles.MGraphicOptions_Ftd>(), SeltaVel.PlayerProfiles.ProfileManager.Instance.GetModule<SeltaVel.PlayerProfiles.MGameplay_Ftd>(), SeltaVel.PlayerProfiles.ProfileManager.Instance.GetModule<SeltaVel.PlayerProfiles.MPersistence>(), SeltaVel.PlayerProfiles.ProfileManager.Instance.GetModule<SeltaVel.PlayerProfiles.MVehicleAutosave>())));
            cw.AllScreens.Add(new GameConfigPanelFtd(cw, SeltaVel.PlayerProfiles.ProfileManager.Instance.GetModule<SeltaVel.PlayerProfiles.MGameConfig>().Options, ChangeStage.Stage2));

            if (Ftd.Planets.Instances.InstanceSpecification.i.Header.IsAnyCampaignAndImInCharge)
            {
                // The CampaignEdit is built in run-time mode (last argument true), so it reuses
                // the live custom code object and its edits target the campaign in progress.
                cw.AllScreens.Add(new SeltaVel.Ui.Examples.CampaignLaunching.CampaignEditPanel(cw, new SeltaVel.Ui.Examples.CampaignLaunching.CampaignEdit(Ftd.Planets.Planet.i, Ftd.Planets.LoadingAndSaving.PlanetLoader.PlanetIsBuiltIn, Ftd.Planets.Instances.InstanceSpecification.i, true)));
            }
            return cw;
        }

        public override void OnDeactivateGui()
        {
            base.OnDeactivateGui();
            // Windows[0] is taken as the window BuildInterface returned; if no campaign panel was
            // added, FirstOrDefault gives null and the call below is skipped.
            var cw = base.Windows[0];
            var thing = System.Linq.Enumerable.FirstOrDefault(cw.AllScreens, t => t is SeltaVel.Ui.Examples.CampaignLaunching.CampaignEditPanel);
            (thing as SeltaVel.Ui.Examples.CampaignLaunching.CampaignEditPanel)?.ApplyRuntimeChanges();
        }
    }
}
