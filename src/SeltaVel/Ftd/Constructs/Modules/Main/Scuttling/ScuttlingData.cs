/*
 * Holds the adjustable settings of the scuttling module: a points threshold, a tags switch, and,
 * for each of nine rules, a clamped limit, an enable flag and an auto-reset flag. Each property is
 * a Var value created with its default and, for floats, its clamp range. A scraped attribute gives
 * each one a number, a localisation key, an English label and help text, plus slider bounds and a
 * step for the limits. The float limits also carry a VariableModifier for Var and Prototype
 * saving, which the flags lack. Every enable flag starts false and every auto-reset flag starts
 * true.
 */
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scuttling
{
    public class ScuttlingData : PrototypeSystem
    {
        /// <summary>
        /// Loaded once for the type, from the file whose name matches the key prefix used in the
        /// attributes below.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Modules_Scuttling_ScuttlingData");

        /// <summary>
        /// The slider range and the clamp range agree at 0 to 1000. The default of 50 is the value
        /// the module's IsScuttling compares the summed points against.
        /// </summary>
        [VariableModifier(SaveModifier.Var | SaveModifier.Prototype, true)]
        [LocalSliderScraped(0U, "###Modules_Scuttling_ScuttlingData.Attribute_PointsThreshold", "Points threshold",
            "When the rules will have accumulated that much points, the construct will be scrapped", 0f, 1000f, 1f)]
        public VarFloatClamp PointsThreshold { get; set; } = new VarFloatClamp(50f, 0f, 1000f);

        /// <summary>
        /// Unlike the threshold, this has no VariableModifier. While it is false, the module still
        /// counts block-tag points but leaves them out of the total.
        /// </summary>
        [LocalVariableScraped(1U, "###Modules_Scuttling_ScuttlingData.Attribute_TagsEnabled", "Tags enabled",
            "Is the tags rule rule activated?")]
        public VarBool TagsEnabled { get; set; } = new VarBool(false);

        /// <summary>
        /// Numbers in the first attribute argument come in groups of three per rule (limit, enable,
        /// auto-reset), such as 10, 11 and 12 here. Every number in the class is distinct.
        /// </summary>
        [VariableModifier(SaveModifier.Var | SaveModifier.Prototype, true)]
        [LocalSliderScraped(10U, "###Modules_Scuttling_ScuttlingData.Attribute_MinAltitude", "Min altitude",
            "Under that altitude, the construct will start scuttling", -1000f, 5000f, 1f)]
        public VarFloatClamp MinAltitude { get; set; } = new VarFloatClamp(-25f, -1000f, 5000f);

        [LocalVariableScraped(11U, "###Modules_Scuttling_ScuttlingData.Attribute_EnableMinAltitude", "Enable",
            "Is the minimum altitude scuttling rule activated?")]
        public VarBool MinAltitudeEnabled { get; set; } = new VarBool(false);

        /// <summary>
        /// Defaults to true, as every auto-reset flag in this class does; the enable flag beside it
        /// defaults to false.
        /// </summary>
        [LocalVariableScraped(12U, "###Modules_Scuttling_ScuttlingData.Attribute_AutoresetMinAltitude", "Auto-Reset",
            "Does the minimum altitude scuttling points reset or stay accumulated?")]
        public VarBool MinAltitudeReset { get; set; } = new VarBool(true);

        /// <summary>
        /// The range is 0 to 100 with a default of 55, stepped by 1 on the slider.
        /// </summary>
        [VariableModifier(SaveModifier.Var | SaveModifier.Prototype, true)]
        [LocalSliderScraped(15U, "###Modules_Scuttling_ScuttlingData.Attribute_MinHealth", "Min health",
            "Under that health, the construct will start scuttling", 0f, 100f, 1f)]
        public VarFloatClamp MinHealth { get; set; } = new VarFloatClamp(55f, 0f, 100f);

        [LocalVariableScraped(16U, "###Modules_Scuttling_ScuttlingData.Attribute_EnableMinHealth", "Enable",
            "Is the minimum health scuttling rule activated?")]
        public VarBool MinHealthEnabled { get; set; } = new VarBool(false);

        [LocalVariableScraped(17U, "###Modules_Scuttling_ScuttlingData.Attribute_AutoresetMinHealth", "Auto-Reset",
            "Does the minimum health scuttling points reset or stay accumulated?")]
        public VarBool MinHealthReset { get; set; } = new VarBool(true);

        /// <summary>
        /// Shares the -1000 to 5000 range with MinAltitude. The two are clamped separately, so
        /// nothing here keeps the minimum below the maximum; by default they sit at -25 and 500.
        /// </summary>
        [VariableModifier(SaveModifier.Var | SaveModifier.Prototype, true)]
        [LocalSliderScraped(20U, "###Modules_Scuttling_ScuttlingData.Attribute_MaxAltitude", "Max altitude",
            "Over that altitude, the construct will start scuttling", -1000f, 5000f, 1f)]
        public VarFloatClamp MaxAltitude { get; set; } = new VarFloatClamp(500f, -1000f, 5000f);

        [LocalVariableScraped(21U, "###Modules_Scuttling_ScuttlingData.Attribute_EnableMaxAltitude", "Enable",
            "Is the maximum altitude scuttling rule activated?")]
        public VarBool MaxAltitudeEnabled { get; set; } = new VarBool(false);

        [LocalVariableScraped(22U, "###Modules_Scuttling_ScuttlingData.Attribute_AutoresetMaxAltitude", "Auto-Reset",
            "Does the maximum altitude scuttling points reset or stay accumulated?")]
        public VarBool MaxAltitudeReset { get; set; } = new VarBool(true);

        /// <summary>
        /// This is the only limit stepped by 10 on its slider, over a range of 0 to 10000 with a
        /// default of 3000.
        /// </summary>
        [VariableModifier(SaveModifier.Var | SaveModifier.Prototype, true)]
        [LocalSliderScraped(25U, "###Modules_Scuttling_ScuttlingData.Attribute_MaxDistance", "Max distance",
            "Over that distance, the construct will start scuttling (except if it is facing another vehicle and trying to reach it)",
            0f, 10000f, 10f)]
        public VarFloatClamp MaxDistance { get; set; } = new VarFloatClamp(3000f, 0f, 10000f);

        [LocalVariableScraped(26U, "###Modules_Scuttling_ScuttlingData.Attribute_EnableMaxDistance", "Enable",
            "Is the maximum distance scuttling rule activated?")]
        public VarBool MaxDistanceEnabled { get; set; } = new VarBool(false);

        [LocalVariableScraped(27U, "###Modules_Scuttling_ScuttlingData.Attribute_AutoresetMaxDistance", "Auto-Reset",
            "Does the maximum distance scuttling points reset or stay accumulated?")]
        public VarBool MaxDistanceReset { get; set; } = new VarBool(true);

        /// <summary>
        /// The power settings use numbers 50 to 57, after the out-of-control settings at 40 to 42,
        /// while the material settings declared below use 30 to 37. Declaration order therefore
        /// does not follow the numbering.
        /// </summary>
        [VariableModifier(SaveModifier.Var | SaveModifier.Prototype, true)]
        [LocalSliderScraped(50U, "###Modules_Scuttling_ScuttlingData.Attribute_MinPowerQuantity", "Min power quantity",
            "Under that quantity of power, the construct will start scuttling", 0f, 1000000f, 100f)]
        public VarFloatClamp MinPowerQuantity { get; set; } = new VarFloatClamp(10000f, 0f, 1000000f);

        [LocalVariableScraped(51U, "###Modules_Scuttling_ScuttlingData.Attribute_EnableMinPowerQuantity", "Enable",
            "Is the minimum power quantity scuttling rule activated?")]
        public VarBool MinPowerQuantityEnabled { get; set; } = new VarBool(false);

        [LocalVariableScraped(52U, "###Modules_Scuttling_ScuttlingData.Attribute_AutoresetMinPowerQuantity",
            "Auto-Reset", "Does the minimum power quantity scuttling points reset or stay accumulated?")]
        public VarBool MinPowerQuantityReset { get; set; } = new VarBool(true);

        [VariableModifier(SaveModifier.Var | SaveModifier.Prototype, true)]
        [LocalSliderScraped(55U, "###Modules_Scuttling_ScuttlingData.Attribute_MinPowerStorage", "Min power storage",
            "Under that power storage, the construct will start scuttling", 0f, 1000000f, 100f)]
        public VarFloatClamp MinPowerStorage { get; set; } = new VarFloatClamp(10000f, 0f, 1000000f);

        [LocalVariableScraped(56U, "###Modules_Scuttling_ScuttlingData.Attribute_EnableMinPowerStorage", "Enable",
            "Is the minimum power storage scuttling rule activated?")]
        public VarBool MinPowerStorageEnabled { get; set; } = new VarBool(false);

        [LocalVariableScraped(57U, "###Modules_Scuttling_ScuttlingData.Attribute_AutoresetMinPowerStorage",
            "Auto-Reset", "Does the minimum power storage scuttling points reset or stay accumulated?")]
        public VarBool MinPowerStorageReset { get; set; } = new VarBool(true);

        /// <summary>
        /// The material limits default to 1 within a 0 to 1000000 range stepped by 100. The power
        /// limits share the same range and step but default to 10000.
        /// </summary>
        [VariableModifier(SaveModifier.Var | SaveModifier.Prototype, true)]
        [LocalSliderScraped(30U, "###Modules_Scuttling_ScuttlingData.Attribute_MinMaterialQuantity", "Min material quantity",
            "Under that quantity of material, the construct will start scuttling", 0f, 1000000f, 100f)]
        public VarFloatClamp MinMaterialQuantity { get; set; } = new VarFloatClamp(1f, 0f, 1000000f);

        [LocalVariableScraped(31U, "###Modules_Scuttling_ScuttlingData.Attribute_EnableMinMaterialQuantity", "Enable",
            "Is the minimum material quantity scuttling rule activated?")]
        public VarBool MinMaterialQuantityEnabled { get; set; } = new VarBool(false);

        [LocalVariableScraped(32U, "###Modules_Scuttling_ScuttlingData.Attribute_AutoresetMinMaterialQuantity",
            "Auto-Reset", "Does the minimum material quantity scuttling points reset or stay accumulated?")]
        public VarBool MinMaterialQuantityReset { get; set; } = new VarBool(true);

        [VariableModifier(SaveModifier.Var | SaveModifier.Prototype, true)]
        [LocalSliderScraped(35U, "###Modules_Scuttling_ScuttlingData.Attribute_MinMaterialStorage", "Min material storage",
            "Under that material storage, the construct will start scuttling", 0f, 1000000f, 100f)]
        public VarFloatClamp MinMaterialStorage { get; set; } = new VarFloatClamp(1f, 0f, 1000000f);

        [LocalVariableScraped(36U, "###Modules_Scuttling_ScuttlingData.Attribute_EnableMinMaterialStorage", "Enable",
            "Is the minimum material storage scuttling rule activated?")]
        public VarBool MinMaterialStorageEnabled { get; set; } = new VarBool(false);

        [LocalVariableScraped(37U, "###Modules_Scuttling_ScuttlingData.Attribute_AutoresetMinMaterialStorage",
            "Auto-Reset", "Does the minimum material storage scuttling points reset or stay accumulated?")]
        public VarBool MinMaterialStorageReset { get; set; } = new VarBool(true);

        /// <summary>
        /// The help text measures time while all AIs are out of control. The range is 0 to 240 in
        /// steps of 5, with a default of 20.
        /// </summary>
        [VariableModifier(SaveModifier.Var | SaveModifier.Prototype, true)]
        [LocalSliderScraped(40U, "###Modules_Scuttling_ScuttlingData.Attribute_OutOfControlTime", "Out of control time",
            "If all AIs have been out of control for this long we start to scuttle", 0f, 240f, 5f)]
        public VarFloatClamp OutOfControlTime { get; set; } = new VarFloatClamp(20f, 0f, 240f);

        [LocalVariableScraped(41U, "###Modules_Scuttling_ScuttlingData.Attribute_OutOfControlEnabled", "Enable",
            "Is the control time scuttling rule activated?")]
        public VarBool OutOfControlTimeEnabled { get; set; } = new VarBool(false);

        [LocalVariableScraped(42U, "###Modules_Scuttling_ScuttlingData.Attribute_OutOfControlReset", "Auto-Reset",
            "Do the out of control time scuttling points reset or stay accumulated?")]
        public VarBool OutOfControlTimeReset { get; set; } = new VarBool(true);

        /// <summary>
        /// The module creates its instance with id 0, and the id is passed to PrototypeSystem
        /// unchanged.
        /// </summary>
        public ScuttlingData(uint uniqueId) : base(uniqueId)
        {
        }
    }
}
