/*
 * Per-dispenser settings stored as prototype variables, each exposed as a localised slider: the
 * material fraction below which smoke stops (default 0.25), material use per second (default 1,
 * clamped between 0.1 and 10) and trigger duration in seconds (default 40, clamped between 10 and
 * 100).
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation.Widgets;

public class SmokeDispenserData : PrototypeSystem
{
  [LocalSliderScraped(1, "###LastCompilation_SmokeDispenser.Attribute_FractionOfFuel", "<<Fraction of material>>: {0}", "Do not deploy smoke when available material on the vehicle drops below this fraction of the maximum", 0.0f, 1f, 0.01f)]
  public Var01 FractionOfMaterialBelowWhichToStopDeployingSmoke { get; set; } = new Var01(0.25f, (PrototypeSystem) null);

  /// <summary>
  /// Older saved MaterialPerSec values pass through ChangeFromMaterialsToFuel when upgraded.
  /// </summary>
  [UpgradeIfDeprecated("2.8.5.0", typeof (SmokeDispenserData), "ChangeFromMaterialsToFuel")]
  [LocalSliderScraped(2, "###LastCompilation_SmokeDispenser.Attribute_FuelUsePerSecond", "<<Material use per second>>: {0}", "Material used each second.", 0.1f, 10f, 0.1f)]
  public VarFloatClamp MaterialPerSec { get; set; } = new VarFloatClamp(1f, 0.1f, 10f, NoLimitMode.CanGoAboveButNotBelow, (PrototypeSystem) null);

  [LocalSliderScraped(3, "###LastCompilation_SmokeDispenser.Attribute_WarnerTriggersSmoke", "<<Warner triggers smoke for>>: {0}s", "On receiving a laser warner or ACB signal the dispenser will work for this amount of time before shutting off.", 10f, 100f, 1f)]
  public VarFloatClamp TriggerDuration { get; set; } = new VarFloatClamp(40f, 10f, 100f, NoLimitMode.CanGoAboveButNotBelow, (PrototypeSystem) null);

  public SmokeDispenserData(uint uniqueId)
    : base(uniqueId)
  {
  }

  public static void ChangeFromMaterialsToFuel(object obj)
  {
    // Divides the stored value by GameConstants.MaterialToFuelRatio, so with a ratio of 2 a saved
    // 4 becomes 2; any other object type is only logged.
    if (obj is VarFloatClamp varFloatClamp)
      varFloatClamp.ControlSyncType(varFloatClamp.Us / GameConstants.MaterialToFuelRatio);
    else
      AdvLogger.LogError("Something is wrong in ChangeFromMaterialsToFuel.");
  }
}
