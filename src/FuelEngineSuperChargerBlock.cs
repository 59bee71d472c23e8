/*
 * Supercharger part for a fuel engine that attaches itself to carburettors during feeler passes.
 * It counts how many carburettors reach it within the current pass, starting the count again
 * whenever a newer feeler arrives. It adds itself to each carburettor's list of superchargers. Its
 * tooltip shows the power-per-material bonus at the current and at the minimum RPM, and the total
 * boost across the carburettors it affects.
 */
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class FuelEngineSuperChargerBlock : FuelEngineComponent
{
    /// <summary>
    /// Count of carburettors reached in the latest feeler pass.
    /// </summary>
    private int CarbConnections;

    public static readonly ILocFile _locFile;

    protected override int ConnectionType
    {
        get
        {
            // Connection type 5 identifies superchargers when parts connect.
            return 5;
        }
    }

    /// <summary>
    /// ID of the last feeler seen; starting at int.MinValue makes the first feeler count as newer.
    /// </summary>
    private int LastFeelerId = int.MinValue;

    public override void FeelerFlowDown(FuelEngineFeeler feeler)
    {
        // A newer feeler means a new pass, so the count resets before this carburettor is counted.
        if (feeler.IsNewerThan(this.LastFeelerId))
        {
            this.CarbConnections = 0;
            this.LastFeelerId = feeler.ID;
        }
        this.CarbConnections++;

        feeler.lastCarb.SuperChargers.Add(this);
    }

    /// <summary>
    /// Carburettors that reach a supercharger already assigned to the pass are still counted and
    /// linked, the same way as in FeelerFlowDown.
    /// </summary>
    protected override void ConnectionAllowedButAlreadyAssigned(FuelEngineFeeler feeler)
    {
        if (feeler.IsNewerThan(this.LastFeelerId))
        {
            this.CarbConnections = 0;
            this.LastFeelerId = feeler.ID;
        }
        this.CarbConnections++;

        feeler.lastCarb.SuperChargers.Add(this);
    }

    static FuelEngineSuperChargerBlock()
    {
        FuelEngineSuperChargerBlock._locFile = Loc.GetFile("FuelEngines_SuperCharger");
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to carburettor");
    }

    protected override void AppendToolTip(ProTip tip)
    {
        int maxWidth = 500;


        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Supercharger"), _locFile.Get("SpecialDescription", "Adjacent carburettors generate extra power for each fuel burned. Effect is stronger at lower RPM."));

        if (Node != null)
        {
            // The bonus factor is SuperChargerBonusFactor at the given RPM times BaseFuelToPower
            // times MaterialToFuelRatio. RPM 0 gives the minimum-RPM figure.
            var bonusFactorAtMinRpm = FuelConstants.SuperChargerBonusFactor(0) * FuelConstants.BaseFuelToPower * GameConstants.MaterialToFuelRatio;
            var bonusFactorAtCurRpm = FuelConstants.SuperChargerBonusFactor(Node.RelativeRpm) * FuelConstants.BaseFuelToPower * GameConstants.MaterialToFuelRatio;

            // One carburettor's boost is its fuel per second times the current factor; with 3
            // carburettors the total shown is three times that.
            var powerBonus = FuelConstants.CarbFuelPerSec * bonusFactorAtCurRpm;

            tip.Add(Position.Main, new ProTipSegment_BarWithTextOnIt(maxWidth, _locFile.Format("Tip_EngineRpm", "Engine RPM: {0}%", new object[] { Rounding.R1(100 * Node.RelativeRpm) }), Node.RelativeRpm));
            
            tip.Add(Position.Main, new ProTipSegment_Text(maxWidth, _locFile.Format("Tip_Power/FuelBonusCurRPM", "Power/mat bonus at current RPM: <<{0}>>", new object[] { Rounding.R2(bonusFactorAtCurRpm) })));
            tip.Add(Position.Main, new ProTipSegment_Text(maxWidth, _locFile.Format("Tip_Power/FuelBoostMinRPM", "Power/mat boost at minimum RPM: <<{0}>>", new object[] { Rounding.R2(bonusFactorAtMinRpm) })));
            tip.Add(Position.Main, new ProTipSegment_Text(maxWidth, _locFile.Format("Tip_CarburettorsAffected", "Carburettors affected: <<{0}>>", new object[] { CarbConnections })));
            tip.Add(Position.Main, new ProTipSegment_Text(maxWidth, _locFile.Format("Tip_TotalPowerBoost", "Total power boost: <<{0}>>", new object[] { Rounding.R1(powerBonus * CarbConnections) })));
        }
    }
}
