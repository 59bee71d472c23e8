/*
 * A heat-emitting decoy that asks for recurring power at its target level and converts the
 * delivered share into heat on a BlockModule_Hot. BlockStart builds both the power request, stored
 * in the inherited _powerUse field, and the heat module. It must therefore run before StateChanged
 * registers them with the construct. Each power callback rescales the heating rate to the power
 * actually received. The tooltip shows target and current power along with the current and maximum
 * temperature.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Tips;
using UnityEngine;
// ReSharper disable UnusedMember.Global

public class HeatDecoy : PoweredDecoy
{
    /// <summary>
    /// Hides the base class's static field of the same name, so code in this class reads the heat
    /// decoy's own localisation file.
    /// </summary>
    public static ILocFile _locFile;

    private BlockModule_Hot _hot;

    /// <summary>
    /// Integer division yields 2 before conversion, so heat per second is twice the power.
    /// </summary>
    private const float _heatMultiplier = 200/100;

    protected float CurrentPower;

    static HeatDecoy() => _locFile = Loc.GetFile("Misc_HeatDecoy");

    public override void BlockStart()
    {
        base.BlockStart();
        // Starts at the target so the tooltip bar reads full before any power is delivered.
        CurrentPower = TargetPower.PowerUse.Us;

        // Priority is read and written through PriorityData. The request asks for the target power
        // each fixed step and calls UsePower with what it receives.
        _powerUse = new PowerRequestRecurring(this, PowerRequestType.HeatDecoy, new System.Func<int>(PriorityData.Get), new System.Action<int>(PriorityData.Set))
        {
            PowerUsePerFixedStep = TargetPower.PowerUse.Us,
            fnUseAllocatedPower = UsePower
        };

        // At full usage, temperature rises by twice the target power per second, and it cools by
        // 20% per second.
        _hot = new BlockModule_Hot(this)
        {
            TemperatureIncreaseUnderFullUsagePerSecond = _heatMultiplier * TargetPower.PowerUse.Us,
            CoolingFractionPerSecond = 0.2f,
            TotalTemperatureWeighting = 0.05f,
            LeftDownBackWeighting = new Vector3(1, 0,1),
            RightUpFrontWeighting = new Vector3(1, 0, 1)
        };
    }

    protected void UsePower(IPowerRequestRecurring request)
    {
        // With a target of 100 and half the request provided, current power is 50 and the heating
        // rate becomes 100.
        CurrentPower = TargetPower.PowerUse.Us > 0 ? TargetPower.PowerUse.Us * request.FractionOfPowerUsePerFixedStepThatWasProvided : 0f;

        _hot.TemperatureIncreaseUnderFullUsagePerSecond = _heatMultiplier * CurrentPower;

        _hot.AddUsage();
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);

        int wide = 500;
        float ratio = TargetPower.PowerUse.Us > 0 ? CurrentPower / TargetPower.PowerUse.Us : 0f;

        tip.Add(Position.FullBreadth, new ProTipSegment_BarWithTextOnIt(wide,
            _locFile.Format("Tip_TargetPowerUse", "Target power use: {0}, current power: {1}", Rounding.R0(TargetPower.PowerUse.Us),
                Rounding.R0(CurrentPower)), ratio));

        tip.Add(Position.FullBreadth,
            new ProTipSegment_Text(wide, _locFile.Format("Tip_CurrentTemperature", "Current temperature: {0}", Rounding.R0(_hot.Temperature))));

        tip.Add(Position.FullBreadth,
            new ProTipSegment_Text(wide, _locFile.Format("Tip_MaximumTemperature", "Maximum temperature: {0}", Rounding.R2(TargetPower.PowerUse.Us * _heatMultiplier / _hot.CoolingFractionPerSecond))));

        tip.Add(Position.FullBreadth, new ProTipSegment_Text(wide,
                _locFile.Format("Tip_PressQToChange", "Press <b>Q</b> to change strength")));
    }

    public override void Secondary(Transform T) => new PoweredDecoyUi(this, _locFile.Get("WindowTitle", "Heat decoy settings"), _locFile.Get("WindowTitle_Tip", "Power use determines the amount of heat generated")).ActivateGui();

    public override BlockTechInfo GetTechInfo() =>
        new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_AttractIrMissiles", "Generates heat to attract IR missiles"));

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        // The decoy and its heat module join the construct's stores together and leave together.
        if (change.IsAvailableToConstruct)
        {
            MainConstruct.iBlockTypeStorage.HeatDecoyStore.Add(this);
            MainConstruct.HotObjectsRestricted.AddHotObject(_hot);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.iBlockTypeStorage.HeatDecoyStore.Remove(this);
            MainConstruct.HotObjectsRestricted.RemoveHotObject(_hot);
        }
    }
}
