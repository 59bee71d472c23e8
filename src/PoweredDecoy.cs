/*
 * An abstract base for decoys that draw recurring power. It holds the target power and priority
 * data and keeps the power request's per-step demand equal to the target. While attached, it
 * registers the request and itself with the construct. This class never creates _powerUse; a
 * subclass assigns it, and StateChanged registers whatever it holds.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Tips;
using UnityEngine;
// ReSharper disable UnusedMember.Global

public abstract class PoweredDecoy : Block
{
    public static ILocFile _locFile;

    protected PowerRequestRecurring _powerUse;

    public PowerUserData PriorityData { get; set; } = new PowerUserData(34852u);

    public PowerUseData TargetPower { get; } = new PowerUseData(10u);

    protected PoweredDecoy() { }

    public const float MIN_POWER = 0f, MAX_POWER = 1000f, INIT_POWER = 10f;

    static PoweredDecoy() => _locFile = Loc.GetFile("Misc_PoweredDecoy");

    public override void FinalOptionalInitialisationStage()
    {
        base.FinalOptionalInitialisationStage();

        // The change action ignores the old value and the change details, and OnPowerChanged
        // ignores its argument too, reading the current value directly.
        TargetPower.PowerUse.SetChangeAction((newValue, oldValue, change) => OnPowerChanged(newValue));
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct)
        {
            // The power request and the decoy store entry are added and removed as a pair.
            MainConstruct.PowerUsageCreationAndFuelRestricted.AddRecurringPowerUser(_powerUse);
            MainConstruct.iBlockTypeStorage.PoweredDecoyStore.Add(this);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.PowerUsageCreationAndFuelRestricted.RemoveRecurringPowerUser(_powerUse);
            MainConstruct.iBlockTypeStorage.PoweredDecoyStore.Remove(this);
        }
    }

    private void OnPowerChanged(float newPower)
    {
        _powerUse.PowerUsePerFixedStep = TargetPower.PowerUse.Us;
    }

    public void SetPower(float power)
    {
        // Setting the value already held changes nothing.
        if (power == TargetPower.PowerUse.Us) return;

        // The requested power goes through Rounding.RIncrementFromDefault with the data's Step,
        // then is clamped between MIN_POWER and the variable's Max.
        power = Rounding.RIncrementFromDefault(power, TargetPower.Step);

        TargetPower.PowerUse.Us = Clamping.Clamp(power, MIN_POWER, TargetPower.PowerUse.Max);
    }

    public class PowerUseData : PrototypeSystem
    {
        public float Step
        {
            get
            {
                // A negative value marks the step as not yet computed. It is derived once, from
                // the maximum divided by MAX_POWER and rounded, so a maximum of 1000 gives a step
                // of 1.
                if (_step < 0) _step = Rounding.R0(PowerUse.Max / MAX_POWER);

                return _step;
            }
        }

        private float _step = -1f;

        [LocalVariableScraped(0u, "###Misc_PoweredDecoy.Attribute_PowerUse", "Power use", "")]
        public VarFloatClamp PowerUse { get; } = new VarFloatClamp(INIT_POWER, MIN_POWER, MAX_POWER);

        public PowerUseData(uint uniqueId) : base(uniqueId) { }
    }
}
