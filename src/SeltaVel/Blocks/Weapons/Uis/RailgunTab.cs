/*
 * Builds a console tab for a cannon firing piece that edits its railgun energy settings and shows
 * what those settings produce. One header-and-segment pair holds sliders and a toggle bound to
 * fields of the piece's Data object. A second pair holds a text display that computes the energy
 * split and shell figures for the next shell in the racks. A table of copy and paste buttons comes
 * last. Each element is inserted in order of addition, so the order of calls in Build is the order
 * on screen.
 */
using System;

using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Weapons;

namespace SeltaVel.Blocks.Weapons.Uis
{
    public class RailgunTab : SuperScreen<AdvCannonFiringPiece>
    {
        /// <summary>
        /// Static, so it is shared by every tab instance. Each Get or Format call passes a key
        /// together with English text.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Weapons_PacTab");

        public override Content Name => new Content(_locFile.Get("Tab_Railgun", "Railgun"), new ToolTip(_locFile.Get("Tab_Railgun_Tip", "Edit the settings of the railgun (if applicable)")), "railz");


        public RailgunTab(ConsoleWindow window, AdvCannonFiringPiece focus) : base(window, focus) {}


        public override void Build()
        {
            this.CreateHeader(_locFile.Get("Header_RailgunSettings", "Railgun settings"), new ToolTip(_locFile.Get("Header_RailgunSettings_Tip", "Configure how much energy the railgun can use and how it is used.")), InsertPosition.OrderOfAddition);
            var settingsSegment = this.CreateStandardSegment(InsertPosition.OrderOfAddition);
            // These four controls write straight into the focus's Data fields. UntouchableReserve
            // and FractionForAccuracy are shown as percentages, and EnergyToUse as a plain slider.
            settingsSegment.AddInterpretter(Quick.SliderPercent<AdvCannonData>(this._focus.Data, t => nameof (AdvCannonData.UntouchableReserve)));
            settingsSegment.AddInterpretter(Quick.Slider(this._focus.Data, t => nameof (AdvCannonData.EnergyToUse), null));
            settingsSegment.AddInterpretter(Quick.SliderPercent<AdvCannonData>(this._focus.Data, t => nameof (AdvCannonData.FractionForAccuracy)));
            settingsSegment.AddInterpretter(Quick.Toggle<AdvCannonData>(this._focus.Data, t => nameof (AdvCannonData.AllowSemiChargedRailFiring)));
            this.CreateHeader(_locFile.Get("Header_RailgunSummary", "Railgun summary"), new ToolTip(_locFile.Get("Header_RailgunSummary_Tip", "A summary of how much energy the railgun will use and what effect it has.")), InsertPosition.OrderOfAddition);
            var summarySegment = this.CreateStandardSegment(InsertPosition.OrderOfAddition);
            summarySegment.AddInterpretter(new SubjectiveDisplay<AdvCannonFiringPiece>(this._focus, M.m<AdvCannonFiringPiece>(I =>
            {
                var summary = _locFile.Format("Display_TotalEnergyStorageOnVehicle", "{0} total energy storage on vehicle. ", (decimal) this._focus.MainConstruct.GetForce().Energy.Maximum);
                // Reserved energy is maximum storage times the reserve fraction; for example, 2000
                // × 0.1 gives 200.
                summary += _locFile.Format("String_EnergyReserved", "\n{0} energy reserved for other systems.", Rounding.R0(this._focus.MainConstruct.GetForce().Energy.Maximum * (float) this._focus.Data.UntouchableReserve));
                // The shell-dependent lines are added only when the racks return a next shell.
                // Otherwise the summary ends after the two energy lines.
                var nextShell = this._focus.Node.ShellRacks.GetNextShell(false);
                if (nextShell != null)
                {
                    var maxRailDraw = nextShell.Propellant.MaxRailDraw;
                    // The energy drawn is capped by the shell's propellant. For example,
                    // EnergyToUse 1000 with MaxRailDraw 600 gives 600. With FractionForAccuracy
                    // 0.25, that puts 150 into accuracy and 450 into speed.
                    var railDraw = Math.Min((float) this._focus.Data.EnergyToUse, maxRailDraw);
                    var accuracyEnergy = railDraw * this._focus.Data.FractionForAccuracy.Us;
                    var speedEnergy = railDraw - accuracyEnergy;
                    var speedModifier = nextShell.Propellant.SpeedModifier;
                    // The speed increase compares the propellant's base muzzle velocity with its
                    // speed under the speed share of rail energy, both scaled by the same
                    // SpeedModifier.
                    var baseSpeed = speedModifier * nextShell.Propellant.BaseMuzzleVelocity;
                    var shellSpeed = speedModifier * nextShell.Propellant.GetBaseSpeedWithRailDraw(speedEnergy);
                    var speedIncrease = shellSpeed - baseSpeed;
                    summary += _locFile.Format("String_MaximumEnergyUsable", "\nMaximum energy usable for loaded shell {0}", Rounding.R0(maxRailDraw));
                    summary += _locFile.Format("String_RailgunSpeedIncrease", "\nShell speed {0} m/s, railgun speed increase {1} m/s", Rounding.R1(shellSpeed), Rounding.R1(speedIncrease));
                    // The accuracy share of the rail energy is passed as the last argument, so a
                    // larger accuracy fraction feeds more energy into this figure.
                    summary += _locFile.Format("String_ShellInaccuracyIs", "\nShell inaccuracy is {0}. ", Rounding.R3(this._focus.GetAccuracy(nextShell, 0f, (float) accuracyEnergy)));
                    summary += _locFile.Format("String_FirerateRpm", "\nFirerate {0} RPM", Rounding.R1(this._focus.RateOfFire(nextShell, false)));
                    summary += _locFile.Format("String_RecoilAbsorption", "\nRecoil absorption/s {0}", Rounding.R1(this._focus._recoilReductionRefresh));
                    summary += _locFile.Format("String_Charge", "\nCharge/s {0}", Rounding.R0(this._focus.Node.RailgunCharging));
                    // Charging time is the capped draw divided by the charge per second; for
                    // example, 600 / 150 gives 4 s.
                    summary += _locFile.Format("String_ChargingTime", "\nCharging time {0}s", Rounding.R2(railDraw / this._focus.Node.RailgunCharging));
                }
                return summary;
            }), M.m<AdvCannonFiringPiece>(new ToolTip(_locFile.Get("Tip_DescriptionOf", "A description of the rail gun"))))
            {
                // Upper-left alignment keeps the multi-line summary reading from the top.
                Justify = UnityEngine.TextAnchor.UpperLeft
            });
            this.CreateSpace(0);
            var screenSegmentTable = this.CreateTableSegment(2, 2);
            screenSegmentTable.SqueezeTable = false;
            // Copy and paste act on the piece as a ConstructableWeapon, so they cover all of its
            // settings and not only the fields on this tab.
            screenSegmentTable.AddInterpretter(SubjectiveButton<ConstructableWeapon>.Quick(this._focus, _locFile.Get("Button_Copy", "Copy to clipboard"), new ToolTip(_locFile.Get("Button_Copy_Tip", "Copy all settings to clipboard")), I => RootCopyPaster.Copy(I)));
            var subjectiveButton = screenSegmentTable.AddInterpretter(SubjectiveButton<ConstructableWeapon>.Quick(this._focus, _locFile.Get("Button_Paste", "Paste from clipboard"), new ToolTip(_locFile.Get("Button_Paste_Tip", "Paste all settings from clipboard")), I => RootCopyPaster.Paste(I)));
            // The paste button and its text turn grey while RootCopyPaster reports nothing ready
            // to paste for this weapon, and white otherwise.
            subjectiveButton.Color = M.m<ConstructableWeapon>(I => (RootCopyPaster.ReadyToPaste(I)) ? UnityEngine.Color.white : UnityEngine.Color.grey);
            subjectiveButton.TextColor = M.m<ConstructableWeapon>(I => (RootCopyPaster.ReadyToPaste(I)) ? UnityEngine.Color.white : UnityEngine.Color.grey);
            this.CreateSpace(20);
        }
    }
}
