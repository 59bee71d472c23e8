/*
 * A cavity-line piece with connection type 4 that adds its own size to the pumping volume carried
 * by a feeler. That volume feeds the energy and power figures elsewhere in the laser system, and
 * the tech info here scales the same constants by the block's size.
 */
using SeltaVel.Core.Attributes.ClassUtilities;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

[ClassNotifiesWhenLoaded]
public class LaserPump : LaserCavitylinePiece
{
	public static ILocFile _locFile;

    static LaserPump()
    {
        _locFile = Loc.GetFile("Laser_Pump");
    }

    protected override int ConnectionType => 4;

    /// <summary>
    /// The same energy-to-power product that LaserMultipurpose.GetPowerUsed applies to the total
    /// pumping volume.
    /// </summary>
    public static float CubicMeterPowerNeeded => LaserConstants.PowerPerCavityEnergy * LaserConstants.EnergyPumpRatePerCubicMeter;

    public override void FeelerFlowDown(LaserFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		// Adds one unit per array position the block takes, so a pump three positions long adds 3,
		// after the base flow has run.
		feeler.CubicMetresOfPumping += item.SizeInfo.ArrayPositionsUsed;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get ("SpecialName", "Laser Pump"), _locFile.Get ("SpecialDescription", "Pumps energy in to the laser cavity.  Connects to the laser cavity." + GetConnectionText()));
	}

	public override BlockTechInfo GetTechInfo()
	{
		// LaserPump TechInfo_LaserEnergy TechInfo_PowerNeeded
		return new BlockTechInfo().AddSpec(_locFile.Get ("TechInfo_LaserEnergy", "Laser energy created per second"), LaserConstants.EnergyPumpRatePerCubicMeter * item.SizeInfo.ArrayPositionsUsed).AddSpec(_locFile.Get ("TechInfo_PowerNeeded", "Power needed"), CubicMeterPowerNeeded * item.SizeInfo.ArrayPositionsUsed);
	}

	public override string GetConnectionInstructions()
	{
		// LaserPump Return_Connect
		return _locFile.Get ("Return_Connect", "Connect to a laser cavity.");
	}
}
