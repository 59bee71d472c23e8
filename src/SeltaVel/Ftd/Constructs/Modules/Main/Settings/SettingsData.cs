/*
 * Declares the construct settings as typed variables on a PrototypeSystem, each tagged with its
 * own id from 0 to 11. Ids 0 to 8 carry localisation keys and display text, while 9 to 11 use the
 * plain Variable attribute. VarWarningToggleFlags adds bitwise toggling and checking for the
 * warning sound flags.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.PlayerProfiles;
using Newtonsoft.Json;
using Debug = UnityEngine.Debug;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Settings
{
    public class SettingsData : PrototypeSystem
    {
        [LocalVariableScraped(0u, "###Modules_Settings_SettingsData.Attribute_ShowStrafe", "Show strafe and hover axes", "")]
        public VarBool ShowStrafeAndHover { get; set; } = new VarBool(false);
        
        [LocalVariableScraped(1u, "###Modules_Settings_SettingsData.Attribute_ShowMiscDrives", "Show misc drives (A/B/C/D/E)", "")]
        public VarBool ShowMiscAxis { get; set; } = new VarBool(false);
        
        [LocalVariableScraped(2u, "###Modules_Settings_SettingsData.Attribute_ShowSecondary", "Show secondary and tertiary drives", "")]
        public VarBool ShowExtraDrives { get; set; } = new VarBool(false);
        
        [LocalVariableScraped(3u, "###Modules_Settings_SettingsData.Attribute_ShowCustomAxes", "Show custom axes", "")]
        public VarBool ShowCustomAxis { get; set; } = new VarBool(false);
        
        [LocalVariableScraped(4u, "###Modules_Settings_SettingsData.Attribute_ShowAdvSettings", "Show adv settings", "")]
        public VarBool ShowAdvSettings { get; set; } = new VarBool(false);
        
        [LocalVariableScraped(5u, "###Modules_Settings_SettingsData.Attribute_DisableWaterRemoval", "Disable water removal", "")]
        public VarBool DisableWaterRemoval { get; set; } = new VarBool(false);
        
        /// <summary>
        /// Of the seven display and drive toggles above, this is the only one that defaults to
        /// true.
        /// </summary>
        [LocalVariableScraped(6u, "###Modules_Settings_SettingsData.Attribute_LatchMainDrive", "Latch main drive to forward", "")]
        public VarBool LatchMainToForward { get; set; } = new VarBool(true);
        
        [LocalVariableScraped(7u, "###Modules_Settings_SettingsData.Attribute_WarningSoundToggles", "Warning sound toggles", "")]
        public VarWarningToggleFlags WarningSounds { get; set; } = new VarWarningToggleFlags(WarningSoundToggles.None);
        
        /// <summary>
        /// The slider spans 0 to 1 in steps of 0.05 with a default of 1, matching the clamp range
        /// of the variable below.
        /// </summary>
        [LocalSliderScraped(8u, "###Modules_Settings_SettingsData.Attribute_GlobalWingLiftFactor%", "Global wing lift factor {0}%", "Additional lift factor that affects all wings on vehicle", 0f, 1f, 0.05f, 1f)]
        public VarFloatClamp LiftFactor { get; set; } = new VarFloatClamp(1f, 0f, 1f, NoLimitMode.NoLimiting);

        #region Not-exposed

        [Variable(9u, "", "")]
        public VarString SongHashtags { get; set; } = new VarString("", 128);
        
        // Much better to store using AutosaveOptIn type due to some forwards-compatibility concerns
        // We must store the enum, as older versions of the client may wish to re-serialise this data.
        // This ensures that we know what the hell happens there.
        [Variable(10u, "", "")]
        public Var<AutosaveOptIn> AutosaveFlag { get; set; } = new Var<AutosaveOptIn>(AutosaveOptIn.Neutral);

        /// <summary>
        /// AllowDamage carries the NoSave modifier, and its default is true.
        /// </summary>
        [Variable(11u, "", ""), VariableModifier(SeltaVel.Core.Widgets.SaveModifier.NoSave, false, true)]
        public Var<bool> AllowDamage { get; set; } = new VarBool(true);
        #endregion

        /// <summary>
        /// Loaded once by the static constructor before the type is first used.
        /// </summary>
        public static ILocFile _locFile;

        static SettingsData()
        {
            _locFile = Loc.GetFile("Modules_Settings_SettingsData");
        }

        public SettingsData(uint uniqueId) : base(uniqueId)
        {
        }
    }

    public class VarWarningToggleFlags : Var<WarningSoundToggles>
    {
        public VarWarningToggleFlags(WarningSoundToggles initial) : base(initial)
        {
        }

        /// <summary>
        /// XOR flips exactly the given bits: with Us holding A and B, toggling B leaves only A.
        /// </summary>
        public void Toggle(WarningSoundToggles toToggle) => Us = Us ^ toToggle;
        /// <summary>
        /// Returns true when any of the given flags is set, so checking A|B with only A set gives
        /// true.
        /// </summary>
        public bool CheckFlag(WarningSoundToggles flags) => (Us & flags) != WarningSoundToggles.None;
    }
}
