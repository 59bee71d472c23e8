/*
 * Builds the settings tab for an advanced cannon firing piece, which the inherited screen holds as
 * _focus. One shared localisation file is loaded once by the static constructor, and every label
 * and tooltip text comes from it. The constructor fills the aiming-arc drop-down menu once, and
 * Build then lays out four groups of controls: ammo buttons, cannon settings, aesthetics, and
 * copy/paste buttons. Each control gets lambdas that read from and write back to _focus, its Data,
 * or its BarrelSystem.
 */
using SeltaVel.Core;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using Content = SeltaVel.Ui.Consoles.Content;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ftd.Weapons;


namespace SeltaVel.Blocks.Weapons.Uis
{
    public class ApsTab : SuperScreen<AdvCannonFiringPiece>
    {
        /// <summary>
        /// Static, so every tab instance shares one file, which the static constructor assigns
        /// before the type is first used.
        /// </summary>
        public static ILocFile _locFile;
        /// <summary>
        /// Built once per tab in the constructor and reused by the drop-down in Build, so the item
        /// list is not rebuilt on each layout.
        /// </summary>
        private readonly DropDownMenuAlt<AimingArcType> _AimingArcTypeMenu;

        static ApsTab()
        {
            _locFile = Loc.GetFile("Weapons_APSTab");
        }

        /// <summary>
        /// Each Get call passes a key and its English text; the tab caption is the short "APS" with
        /// a longer tooltip.
        /// </summary>
        public override Content Name => new Content(_locFile.Get("Tab_AdvancedProjectileSystem", "APS"), new ToolTip(_locFile.Get("Tab_AdvancedProjectileSystem_Tip", "Edit the weapon settings for the Advanced Projectile System")), "aps");

        public ApsTab(ConsoleWindow window, AdvCannonFiringPiece focus)
            : base(window, focus)
        {
            this._AimingArcTypeMenu = new DropDownMenuAlt<AimingArcType>(UnityEngine.TextAnchor.MiddleCenter);
            // Items are listed from only-low through only-high, with direct line last, and each
            // carries the enum value that the drop-down writes back.
            this._AimingArcTypeMenu.SetItems(new DropDownMenuAltItem<AimingArcType>()
            {
                Name = _locFile.Get("DropDown_OnlyLow", "Only low"),
                ObjectForAction = AimingArcType.OnlyLow,
                ToolTip = _locFile.Get("DropDown_OnlyLow_Tip", "Only consider low aiming arcs when aiming this weapon.")
            }, new DropDownMenuAltItem<AimingArcType>()
            {
                Name = _locFile.Get("DropDown_PreferLow", "Prefer low"),
                ObjectForAction = AimingArcType.PreferLow,
                ToolTip = _locFile.Get("DropDown_PreferLow_Tip", "Use high aiming arcs when low arcs are not possible.")
            }, new DropDownMenuAltItem<AimingArcType>()
            {
                Name = _locFile.Get("DropDown_PreferHigh", "Prefer high"),
                ObjectForAction = AimingArcType.PreferHigh,
                ToolTip = _locFile.Get("DropDown_PreferHigh_Tip", "Use low aiming arcs when high arcs are not possible.")
            }, new DropDownMenuAltItem<AimingArcType>()
            {
                Name = _locFile.Get("DropDown_OnlyHigh", "Only high"),
                ObjectForAction = AimingArcType.OnlyHigh,
                ToolTip = _locFile.Get("DropDown_OnlyHigh_Tip", "Only consider high aiming arcs when aiming this weapon.")
            }, new DropDownMenuAltItem<AimingArcType>()
            {
                Name = _locFile.Get("DropDown_DirectLine", "Direct line"),
                ObjectForAction = AimingArcType.DirectLine,
                ToolTip = _locFile.Get("DropDown_DirectLine_Tip", "Aim the weapon straight at the enemy ignoring gravity and vehicle velocities.")
            });
        }

        /// <summary>
        /// Controls appear in the order they are created here, with each header followed by the
        /// segment that holds its controls.
        /// </summary>
        public override void Build()
        {
            base.CreateHeader(_locFile.Get("Header_Ammo", "Ammo"), new ToolTip(_locFile.Get("Header_Ammo_Tip", "Access the ammo intakes and clear the clips attached to this weapon.")));
            ScreenSegmentTable buttonTable = base.CreateTableSegment(2, 10);
            buttonTable.SqueezeTable = false;
            // Both ammo buttons only call into _focus, so they change no settings shown on this
            // tab.
            buttonTable.AddInterpretter(SubjectiveButton<AdvCannonFiringPiece>.Quick(_focus, _locFile.Get("Button_ClearClips", "Clear clips"), new ToolTip(_locFile.Get("Button_ClearClips_Tip", "Clear all ammo clips attached to this weapon")), I => I.ClearAllClips()));
            buttonTable.AddInterpretter(SubjectiveButton<AdvCannonFiringPiece>.Quick(_focus, _locFile.Get("Button_AccessIntakes", "Access intakes"), new ToolTip(_locFile.Get("Button_AccessIntakes_Tip", "Open the UI of an intake attached to this weapon")), I => I.AccessIntake()));
            //Normal
            base.CreateHeader(_locFile.Get("Header_CannonSettings", "Cannon settings"), new ToolTip(_locFile.Get("Header_CannonSettings_Tip", "Change the settings of this advanced cannon.")));
            ScreenSegmentStandard cannonSettingsSegment = base.CreateStandardSegment(0);
            // The range runs from the negated downward limit to the upward limit, so with limits
            // of 10 and 60 the slider spans -10 to 60 degrees. The value is written into Data as
            // given.
            cannonSettingsSegment.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<AdvCannonFiringPiece>.Quick(_focus, -_focus.BarrelSystem.MaxEleNegativeTraverse, _focus.BarrelSystem.MaxElePositiveTraverse, 1f, 0f, M.m<AdvCannonFiringPiece>(I => (float)I.Data.IdleElevation), _locFile.Get("Bar_IdleAngle", "Idle angle {0}° "), (I, f) => I.Data.IdleElevation.Us = f, new ToolTip(_locFile.Get("Bar_IdleAngle°_Tip", "Set the elevation to which the barrel will return when idle"))));
            // The slider reads the count from BarrelSystem but writes into Data, and the float is
            // truncated to int, so 3.0 is stored as 3; the range is 1 to 6.
            cannonSettingsSegment.AddInterpretter(SubjectiveFloatClampedWithBarFromMiddle<AdvCannonFiringPiece>.Quick(_focus, 1.0f, 6f, 1f, 1f, M.m<AdvCannonFiringPiece>(I => (float)I.BarrelSystem.BarrelCount), _locFile.Get("Bar_NumberOfBarrels", "Number of barrels: {0}"), (I, f) => I.Data.BarrelCount.Us = (int)f, new ToolTip(_locFile.Get("Bar_NumberOfBarrels_Tip", "The number of barrels"))));
            // The slider works in millimetres while Data stores metres: a stored 0.2 shows as 200
            // mm, and choosing 150 mm stores 0.15. The range is 18 to 500 mm.
            cannonSettingsSegment.AddInterpretter(SubjectiveFloatClampedWithBar<AdvCannonFiringPiece>.Quick(this._focus, 18f, 500f, 0.01f, M.m<AdvCannonFiringPiece>(I => (float)I.Data.DesiredGauge * 1000f), _locFile.Get("Bar_DesiredShellGaugeMm", "Desired shell gauge {0} mm"), (I, f) => I.Data.DesiredGauge.Us = f * 0.001f, (IToolTip)new ToolTip(_locFile.Get("Bar_DesiredShellGaugeMm_Tip", "This is the shell diameter in millimeters for a single barreled cannon. Your desired gauge will only kick in if it is LOWER than the gauge you achieve through gauge increasers"))));
            // Shells per minute are stored unconverted, within 1 to 2400.
            cannonSettingsSegment.AddInterpretter(SubjectiveFloatClampedWithBar<AdvCannonFiringPiece>.Quick(this._focus, 1f, 2400f, 0.01f, M.m<AdvCannonFiringPiece>(I => (float)I.Data.MaxFireRatePerMinute), _locFile.Get("Bar_MaxFireRatePerMinute", "Max fire rate {0} per minute"), (I, f) => I.Data.MaxFireRatePerMinute.Us = f, (IToolTip)new ToolTip(_locFile.Get("Bar_MaxFireRatePerMinute_Tip", "Set the maximum rate of fire in shells per minute"))));
            // An item counts as selected when the stored value, cast to the enum, equals it;
            // choosing an item writes that enum into Data.
            cannonSettingsSegment.AddInterpretter((IScreenInterpretter)new DropDown<AdvCannonFiringPiece, AimingArcType>(this._focus, this._AimingArcTypeMenu, (I, i) => (AimingArcType)I.Data.AimingArcType == i, (I, i) => I.Data.AimingArcType.Us = i));
            // The label follows the current state: true shows "Force desired gauge" and false
            // shows "Use maximum achievable gauge". Writes go through SetForcedDesiredGauge rather
            // than straight into Data, while reads come from Data.ForceDesiredGauge.
            cannonSettingsSegment.AddInterpretter(new SubjectiveToggle<AdvCannonFiringPiece>(this._focus, M.m<AdvCannonFiringPiece>(_locFile.Get("Toggle_ForceDesiredGauge", "Force desired gauge")), M.m<AdvCannonFiringPiece>(new ToolTip(_locFile.Get("Toggle_ForceDesiredGauge_Tip", "Always use the desired gauge set on the slider. Won't clear clips and won't fire if there are not enough gauge increases available"))), (I, b) => I.SetForcedDesiredGauge(b), (I, b) => b ? ApsTab._locFile.Get("Toggle_ForceDesiredGauge", "Force desired gauge") : ApsTab._locFile.Get("Toggle_ForceDesiredGauge_UseMaxAchievableGauge", "Use maximum achievable gauge"), I => I.Data.ForceDesiredGauge.Us, new string[1]
            {
        "forced"
            }));

            //Cosmetic
            base.CreateHeader(_locFile.Get("Header_Aesthetics", "Aesthetics"), new ToolTip(_locFile.Get("Header_Aesthetics_Tip", "Configure whether the barrels and railgun magnets visually spin, and how far apart multiple barrels will be placed.")));
            ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(2, 2);
            screenSegmentTable.SqueezeTable = false;
            // These three controls bind to Data members named by string literals rather than typed
            // accessors, so each string must match its member name exactly.
            screenSegmentTable.AddInterpretter(Quick.Toggle<AdvCannonData>(this._focus.Data, t => "AllowBarrelSpin"));
            screenSegmentTable.AddInterpretter(Quick.Toggle<AdvCannonData>(this._focus.Data, t => "AllowRailgunSpin"));
            screenSegmentTable.AddInterpretter(Quick.Slider<AdvCannonData>(this._focus.Data, t => "BarrelSpacing"));

            base.CreateSpace(0);
            ScreenSegmentTable Save = base.CreateTableSegment(2, 2);
            Save.SqueezeTable = false;
            // Typed for ConstructableWeapon, so the copy and paste buttons act on the weapon
            // through that base type.
            Save.AddInterpretter(SubjectiveButton<ConstructableWeapon>.Quick(_focus, _locFile.Get("Button_Copy", "Copy to clipboard"), new ToolTip(_locFile.Get("Button_Copy_Tip", "Copy all settings to clipboard")), I => RootCopyPaster.Copy(I)));
            SubjectiveButton<ConstructableWeapon> button = Save.AddInterpretter(SubjectiveButton<ConstructableWeapon>.Quick(_focus, _locFile.Get("Button_Paste", "Paste from clipboard"), new ToolTip(_locFile.Get("Button_Paste_Tip", "Paste all settings from clipboard")), I => RootCopyPaster.Paste(I)));
            // Button colour and text colour use the same test: white when RootCopyPaster reports
            // something ready to paste for this weapon, grey otherwise.
            button.Color = M.m<ConstructableWeapon>(I => RootCopyPaster.ReadyToPaste(I) ? UnityEngine.Color.white : UnityEngine.Color.grey);
            button.TextColor = M.m<ConstructableWeapon>(I => RootCopyPaster.ReadyToPaste(I) ? UnityEngine.Color.white : UnityEngine.Color.grey);


            base.CreateSpace(20);
        }
    }
}
