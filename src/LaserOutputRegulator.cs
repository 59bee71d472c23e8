using UnityEngine;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Help;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Factories;

/// <summary>
/// The multipurpose laser's output regulator block.
/// </summary>
public class LaserOutputRegulator : LaserComponent
{
    /// <summary>
    /// Our loc file.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("Laser_OutputRegulator");

    /// <summary>
    /// Our data.
    /// </summary>
    public LaserOutputRegulatorData Data { get; set; } = new LaserOutputRegulatorData(1);

    protected override int ConnectionType
    {
        // The regulator reports connection type zero, which groups it with the laser parts that
        // join this network.
        get => 0;
    }

    /// <summary>
    /// On the feeler's flow down, assign us as the regulator for the multipurpose laser.
    /// </summary>
    public override void FeelerFlowDown(LaserFeeler feeler)
    {
        // The last regulator to get a feeler flow down wins, so a laser honours only one
        // regulator.
        Node.Regulator = this;
    }

    public override void Secondary(Transform T)
    {
        // Secondary interaction goes to the governing laser only once linked up; unlinked, it does
        // nothing.
        if (LinkedUp)
            Node.GoverningBlock.Secondary(T);
    }

    /// <summary>
    /// Update the discharge rate, then calculate the amount of energy available to make shots with.
    /// </summary>
    public void UpdateDischargeRate(float newRate)
    {
        Data.DischargeRate.Us = newRate;

        // Changing the rate alone is not enough; every beam of every coupler must recompute its
        // available energy or it keeps firing on the old rate.
        foreach (LaserCoupler coupler in Node.couplers)
            foreach (BeamInfo info in coupler.beamInfo)
                info.CalculateEnergyAvailable();
    }

    /// <summary>
    /// Update the burst size as a percentage, though don't let it go lower than what the minimum shot energy requires.
    /// </summary>
    public void UpdateBurstSize(float newSize)
    {
        // Calculate the needed percentage for the minimum shot energy.  Use that if it's greater than the new size.
        float maxEnergy = Node.GetMaximumEnergy();
        // Example: a minimum shot energy of 250 against a maximum of 1000 gives 25.0 percent. A
        // maximum energy of zero divides to infinity or NaN.
        float minimumPercentage = Rounding.R1((Data.MinimumShotEnergy.Us / maxEnergy) * 100);
        // The burst size never drops below the percentage the minimum shot energy needs, so the
        // two settings stay consistent.
        Data.BurstSize.Us = Mathf.Max(newSize, minimumPercentage);
    }

    /// <summary>
    /// Update the minimum energy used per shot.
    /// </summary>
    public void UpdateMinimumDamage(float newEnergy)
    {
        // Work out the burst size for this.
        float maxEnergy = Node.GetMaximumEnergy();
        // The burst size follows the new minimum energy even when that lowers it, unlike
        // UpdateBurstSize, which only raises it to the floor.
        float burstSize = Rounding.R1((newEnergy / maxEnergy) * 100);

        // Burst size is written before the minimum energy; both come from the same input, so the
        // order only matters to observers between the two writes.
        Data.BurstSize.Us = burstSize;
        Data.MinimumShotEnergy.Us = newEnergy;
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Laser Output Regulator", true), _locFile.Get("SpecialDescription", "Distributes energy usage across all storage making shots only use a percentage of the energy.  Connects to a multipurpose laser block directly or via connectors or transceivers.", true));

        int size = 400;
        if (Data.BurstSize.Us > 0)
        {
            // Example: 2000 energy available at a 15 percent burst shows 300.
            float text = Rounding.R0((Node.GetTotalEnergyAvailable() * Data.BurstSize.Us) / 100f);
            tip.Add(Position.Secondary, new ProTipSegment_Text(size, _locFile.Format("Tip_MinBurstEnergy", "Minimum burst energy: {0}", text)));
        }

        // A zero minimum shot energy hides this line.
        if (Data.MinimumShotEnergy.Us > 0)
            tip.Add(Position.Secondary, new ProTipSegment_Text(size, _locFile.Format("Tip_MinShotEnergy", "Minimum shot energy: {0}", Data.MinimumShotEnergy.Us)));

        VarFloatClamp dischargeRate = Data.DischargeRate;
        // Each quality step divides the discharge rate: 1Q by 1, 2Q by 2, 3Q by 4, 4Q by 8 and 0Q
        // by 40. For example, a 10 percent rate gives 10, 5, 2.5, 1.25 and 0.25.
        float base1 = Rounding.R4(dischargeRate / 1f);
        float base2 = Rounding.R4(dischargeRate / 2f);
        float base4 = Rounding.R4(dischargeRate / 4f);
        float base8 = Rounding.R4(dischargeRate / 8f);
        float base40 = Rounding.R4(dischargeRate / 40f);

        tip.Add(Position.Secondary, new ProTipSegment_Text(size, _locFile.Format("Tip_BaseCavUse", "Base cavity energy use/s: {0}% (before destabilizers)", dischargeRate)));
        tip.Add(Position.Secondary, new ProTipSegment_Text(size, _locFile.Format("Tip_EnergyPerShot", "1Q energy/shot: {0}%", base1)));
        tip.Add(Position.Secondary, new ProTipSegment_Text(size, _locFile.Format("Tip_EnergyPerShot2Q", "2Q energy/shot: {0}%", base2)));
        tip.Add(Position.Secondary, new ProTipSegment_Text(size, _locFile.Format("Tip_EnergyPerShot3Q", "3Q energy/shot: {0}%", base4)));
        tip.Add(Position.Secondary, new ProTipSegment_Text(size, _locFile.Format("Tip_EnergyPerShot4Q", "4Q energy/shot: {0}%", base8)));
        tip.Add(Position.Secondary, new ProTipSegment_Text(size, _locFile.Format("Tip_EnergyPerShot0Q", "0Q energy/shot: {0}%", base40)));
    }

    public override string GetConnectionInstructions()
    {
        return _locFile.Get("Return_Connect", "Connect to a multipurpose laser block directly or via connectors or transceivers.", true);
    }
}
