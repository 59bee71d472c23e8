/*
 * Builds the shield projector's settings tab in the console window. Build lays out, from top to
 * bottom, a group of sliders, a conditional external drive line, the statistics table from
 * AddStatTable, two notes on reflection and laser rules, and copy and paste buttons. Each live
 * value is a function of the focused projector, so its text follows the projector's current data.
 * Most figures are scaled by the projector's UiMultiplier and rounded for display.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Blocks.Shields.Ui
{
    public class ShieldTab : SuperScreen<ShieldProjector>
    {
        public static ILocFile _locFile = Loc.GetFile("Shields_Projector_Tab");

        public ShieldTab(ConsoleWindow window, ShieldProjector focus) : base(window, focus)
        {
            // Sets the tab's title and tooltip from localisation, with the given English
            // fallbacks.
            Name = new Content(_locFile.Get("Section_ShieldSettings", "Shield settings", true), new ToolTip(_locFile.Get("Section_ShieldSettings_Tip", "Adjust the core shield settings", true), 200f), "shieldz");
        }

        public override void Build()
        {
            ScreenSegmentStandard settingsSegment = CreateStandardSegment(InsertPosition.OnCursor);
            // Each slider is bound to ShieldData and picked out by the name its function returns;
            // the Blank(30f) rows split the sliders into three groups.
            settingsSegment.AddInterpretter(Quick.Slider(_focus.ShieldData, t => "Range", null));
            settingsSegment.AddInterpretter(Quick.Slider(_focus.ShieldData, t => "Width", null));
            settingsSegment.AddInterpretter(Quick.Slider(_focus.ShieldData, t => "Height", null));
            settingsSegment.AddInterpretter(new Blank(30f));
            settingsSegment.AddInterpretter(Quick.Slider(_focus.ShieldData, t => "Azimuth", null));
            settingsSegment.AddInterpretter(Quick.Slider(_focus.ShieldData, t => "Elevation", null));
            settingsSegment.AddInterpretter(new Blank(30f));
            settingsSegment.AddInterpretter(Quick.Slider(_focus.ShieldData, t => "ExcessDrive", null));
            settingsSegment.SpaceBelow = 30f;
            settingsSegment.SpaceAbove = 30f;

            ScreenSegmentStandard driveSegment = CreateStandardSegment(InsertPosition.OnCursor);
            // Shows the external drive factor alongside the excess drive after that factor is
            // applied, rounded to two decimals.
            SubjectiveDisplay<ShieldProjector> driveDisplay = driveSegment.AddInterpretter(SubjectiveDisplay<ShieldProjector>.Quick(_focus, M.m<ShieldProjector>(I => _locFile.Format("Display_ExternalDriveFactorIs", "External drive factor is {0} so combined strength is {1}", new object[] { I.ShieldData.ExternalDriveFactor, Rounding.R2(I.GetExcessDriveAfterFactoring()) }))));
            // The line appears only while the factor is below 1.
            driveDisplay.SetConditionalDisplayFunction(() => _focus.ShieldData.ExternalDriveFactor < 1f);

            // The statistics table sits between the drive line and the info notes.
            AddStatTable();
            CreateSpace(0);

            ScreenSegmentStandard infoSegment = CreateStandardSegment(InsertPosition.OnCursor);
            infoSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_ReflectInfo", "Reflection chance roll is done once for each projectile.\nThis means stacking shields with the same angle does not improve reflection chance.\n", true)));
            infoSegment.AddInterpretter(StringDisplay.Quick(_locFile.Get("Display_LaserInfo", "Only the strongest shield counts for laser AP reduction.\nFor lasers hitting both shields and smoke clouds the smoke equivalent of the strongest shield is added to the smokes.", true)));
            CreateSpace(30);

            ScreenSegmentStandardHorizontal buttonSegment = CreateStandardHorizontalSegment();
            // Copy and paste both act on the focused projector's ShieldData through the shared
            // CopyPaster.
            buttonSegment.AddInterpretter(SubjectiveButton<ShieldProjector>.Quick(_focus, _locFile.Get("Button_Copy", "Copy to clipboard", true), new ToolTip(_locFile.Get("Button_Copy_Tip", "Copy the shield settings to the clipboard", true), 200f), I => CopyPaster.Copy(I.ShieldData)));
            SubjectiveButton<ShieldProjector> pasteButton = buttonSegment.AddInterpretter(SubjectiveButton<ShieldProjector>.Quick(_focus, _locFile.Get("Button_Paste", "Paste from clipboard", true), new ToolTip(_locFile.Get("Button_Paste_Tip", "Paste shield settings from the clipboard", true), 200f), I => CopyPaster.Paste(I.ShieldData)));
            // Paste fades out whenever the clipboard holds nothing that can be pasted into
            // ShieldData.
            pasteButton.FadeOut = M.m<ShieldProjector>(I => !CopyPaster.ReadyToPaste(I.ShieldData));
            CreateSpace(30);
        }

        /// <summary>
        /// Adds a Statistics header and a table of eight rows, each built by AddDataRow as empty,
        /// label, value, empty; that gives four cells per row and 32 in all, matching the 4 and 8
        /// passed to CreateTableSegment.
        /// </summary>
        protected void AddStatTable()
        {
            CreateHeader(_locFile.Get("Header_Statistics", "Statistics", true), new ToolTip(_locFile.Get("Header_Statistics_Tip", "Statistics are below this point", true), 200f), InsertPosition.OnCursor);
            ScreenSegmentTable table = CreateTableSegment(4, 8);
            table.SqueezeTable = true;

            // Maximum power is ideal power scaled by UiMultiplier and rounded to one decimal,
            // wrapped in << >>; for example, ideal power 120 with a multiplier of 0.5 shows 60.
            SubjectiveDisplay<ShieldProjector> maxPower = new SubjectiveDisplay<ShieldProjector>(_focus,
                M.m<ShieldProjector>(I => string.Format("<<{0}>>", Rounding.R1(I.UiMultiplier * I.PowerUse.IdealPower))),
                M.m<ShieldProjector>(new ToolTip(_locFile.Get("Tab_Statistics_MaxPower_Tip", "Power used when active", true), 200f)));
            // Available power shows PowerUsed without the UiMultiplier, unlike the other power and
            // strength figures.
            SubjectiveDisplay<ShieldProjector> currentPower = new SubjectiveDisplay<ShieldProjector>(_focus,
                M.m<ShieldProjector>(I => string.Format("<<{0}>>", Rounding.R1(I.PowerUse.PowerUsed))),
                M.m<ShieldProjector>(new ToolTip(_locFile.Get("Tab_Statistics_CurrentPower_Tip", "Amount of power currently available", true), 200f)));
            SubjectiveDisplay<ShieldProjector> currentStrength = new SubjectiveDisplay<ShieldProjector>(_focus,
                M.m<ShieldProjector>(I => string.Format("<<{0}>>", Rounding.R2(I.UiMultiplier * I.CurrentStrength))),
                M.m<ShieldProjector>(new ToolTip(_locFile.Get("Tab_Statistics_CurrentStrength_Tip", "Effective strength of the shield", true), 200f)));
            // Regeneration is computed from ideal power rather than current power, so it gives the
            // rate when the shield is fully powered.
            SubjectiveDisplay<ShieldProjector> regenRate = new SubjectiveDisplay<ShieldProjector>(_focus,
                M.m<ShieldProjector>(I => string.Format("<<{0}/s>>", Rounding.R2(I.UiMultiplier * ShieldProjector.GetDisruptionRegenerationRate(I.PowerUse.IdealPower)))),
                M.m<ShieldProjector>(new ToolTip(_locFile.Get("Tab_Statistics_RegenRate_Tip", "Strength recovery when fully powered. High values are useful for quickly getting back up after disruptor hits", true), 200f)));

            AddDataRow(table, _locFile.Get("Tab_Statistics_MaxPower", "Maximum power", true), maxPower);
            AddDataRow(table, _locFile.Get("Tab_Statistics_CurrentPower", "Power available", true), currentPower);
            AddDataRow(table, _locFile.Get("Tab_Statistics_CurrentStrength", "Current strength", true), currentStrength);
            AddDataRow(table, _locFile.Get("Tab_Statistics_RegenRate", "Max strength regeneration", true), regenRate);

            // Reflection chance is evaluated at 0 and 90 degrees for the minimum and maximum,
            // turned into a percentage by multiplying by 100, and scaled by UiMultiplier; a
            // probability of 0.25 with multiplier 1 shows 25%.
            SubjectiveDisplay<ShieldProjector> minimumReflect = new SubjectiveDisplay<ShieldProjector>(_focus,
                M.m<ShieldProjector>(I => string.Format("<<{0}%>>", Rounding.R1(I.UiMultiplier * 100f * ShieldProjector.ProbabilityOfReflection(I.CurrentStrength, 0f)))),
                M.m<ShieldProjector>(new ToolTip(_locFile.Get("Tab_Statistics_MinimumReflect_Tip", "Chance to reflect projectiles, when the hit is perpendicular to the shield", true), 200f)));
            SubjectiveDisplay<ShieldProjector> maximumReflect = new SubjectiveDisplay<ShieldProjector>(_focus,
                M.m<ShieldProjector>(I => string.Format("<<{0}%>>", Rounding.R1(I.UiMultiplier * 100f * ShieldProjector.ProbabilityOfReflection(I.CurrentStrength, 90f)))),
                M.m<ShieldProjector>(new ToolTip(_locFile.Get("Tab_Statistics_MaximumReflect_Tip", "Chance to reflect projectiles, when the hit is almost parallel to the shield", true), 200f)));
            // Smoke equivalent converts current strength to the laser defence scale and rounds it
            // to a whole number.
            SubjectiveDisplay<ShieldProjector> smokeEquivalent = new SubjectiveDisplay<ShieldProjector>(_focus,
                M.m<ShieldProjector>(I => string.Format("<<{0}>>", Rounding.R0(I.UiMultiplier * LaserDamageHelper.ShieldEffectStrength(I.CurrentStrength)))),
                M.m<ShieldProjector>(new ToolTip(_locFile.Get("Tab_Statistics_SmokeEquivalent_Tip", "Shield is equivalent to this amount of smoke against laser attacks", true), 200f)));
            // With UiMultiplier 0 this shows 100%, meaning no reduction; otherwise it shows the AP
            // multiplier for the shield's smoke-equivalent strength as a percentage, without
            // UiMultiplier scaling.
            SubjectiveDisplay<ShieldProjector> laserApReduction = new SubjectiveDisplay<ShieldProjector>(_focus,
                M.m<ShieldProjector>(I => string.Format("<<{0}%>>", Rounding.R1(I.UiMultiplier == 0f ? 100f : 100f * LaserDamageHelper.APMultiplierForDefenseStrength(LaserDamageHelper.ShieldEffectStrength(I.CurrentStrength))))),
                M.m<ShieldProjector>(new ToolTip(_locFile.Get("Tab_Statistics_LaserApReduction_Tip", "Without additional smoke the shield reduces laser AP to this percentage of the original", true), 200f)));

            AddDataRow(table, _locFile.Get("Tab_Statistics_MinimumReflect", "Projectile reflect min chance", true), minimumReflect);
            AddDataRow(table, _locFile.Get("Tab_Statistics_MaximumReflect", "Projectile reflect max chance", true), maximumReflect);
            AddDataRow(table, _locFile.Get("Tab_Statistics_SmokeEquivalent", "Smoke strength equivalent", true), smokeEquivalent);
            AddDataRow(table, _locFile.Get("Tab_Statistics_LaserApReduction", "Laser AP reduced to", true), laserApReduction);
        }

        /// <summary>
        /// Wraps the label and value in empty cells so they fill the middle two of the four cells
        /// in each row.
        /// </summary>
        protected void AddDataRow<T>(ScreenSegmentTable table, string text, SubjectiveDisplay<T> subject)
        {
            table.AddInterpretter(new Empty());
            table.AddInterpretter(StringDisplay.Quick(text));
            table.AddInterpretter(subject);
            table.AddInterpretter(new Empty());
        }
    }
}
