/*
 * Builds the console window for a ring shield generator, opened through the Q interaction.
 * BuildInterface makes the window, installs a responding-module tab for the generator's drive
 * governor, and then adds a header and a drive slider to the window's first screen. The tab has to
 * be set first, because the header and table are added through AllScreens[0].
 */
using SeltaVel.Common.Controls;
using SeltaVel.Common.Controls.Uis;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.RingShields
{
    public class ShieldGeneratorUi : ConsoleUi<RingShieldGenerator>
    {
        public static ILocFile _locFile = Loc.GetFile("Shields_Ring_GeneratorUI");

        public ShieldGeneratorUi(RingShieldGenerator generator) : base(generator)
        {
        }
        
        public override void SetGuiSettings()
        {
            base.SetGuiSettings();
            this.GuiSettings.QGui = true;
        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            var window = this.NewWindow(0,_locFile.Get("WindowTitle", "Shield generator UI"), new CentralRectangle());
            window.DisplayTextPrompt = false;
            var tab = new RespondingModuleTab(window, this._focus.MainConstruct.SettingsRestricted, this._focus.DriveGoverner,  _locFile.Get("Header_ShieldStrengthGoverner", "Shield strength governer"));
            // This must come before the AllScreens[0] calls below.
            window.SetMultipleTabs(tab);
            
            window.AllScreens[0].CreateHeader(_locFile.Get("Header_ShieldDrive", "Shield drive"),  new ToolTip( _locFile.Get("Header_ShieldDrive_Tip", "Adjust the intensity of the shielding from this ring")));
            
            var driveTable = window.AllScreens[0].CreateTableSegment();
            driveTable.SqueezeTable = false;
            // The slider is clamped to the governor's _min and _max and reads GovernedValue;
            // moving it writes GovernedValue.Us, and its label shows the resting and current drive
            // to three decimals.
            driveTable.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>>(new SubjectiveFloatClampedWithBarFromMiddle<AdvRespondingModuleVariableGoverner>(M.m<AdvRespondingModuleVariableGoverner>(I => I._min), M.m<AdvRespondingModuleVariableGoverner>(I => I._max), M.m<AdvRespondingModuleVariableGoverner>(I => (float)I.GovernedValue), M.m<AdvRespondingModuleVariableGoverner>(0.05f), M.m<AdvRespondingModuleVariableGoverner>(0.0f), this._focus.DriveGoverner, M.m<AdvRespondingModuleVariableGoverner>(I => _locFile.Format("Option_RestingDrive", "Resting drive {0}, current drive {1}", Rounding.R3((float)I.GovernedValue), Rounding.R3(I.ControlValueNow))), (I, f) => I.GovernedValue.Us = f, (I, f) => _locFile.Format("Option_RestingDrive_Change", "Set drive from {0} to {1}", I.GovernedValue, f), toolTip: M.m<AdvRespondingModuleVariableGoverner>(new ToolTip(_locFile.Get("Option_RestingDrive_Tip", "Set drive for pulling the vehicle forwards between 0 and 1"))), options: new string[1]{"drive"}));
            
            return window;
        }
    }
}
