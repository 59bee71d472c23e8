/*
 * Cavity-line block that adds one to a passing laser feeler's frequency doubler count after the
 * base handling runs. The remaining members supply the localised tooltip, the connection
 * instructions and a tech-info line that states the armour-piercing gain per doubler.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Threading;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using Ftd;
using UnityEngine;

public class LaserFrequencyDoubler : LaserCavitylinePiece
{
	public static ILocFile _locFile;

	protected override int ConnectionType => 2;

	static LaserFrequencyDoubler()
	{
		_locFile = Loc.GetFile("Laser_FrequencyDoubler");
	}

	public override void FeelerFlowDown(LaserFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		feeler.frequencyDoublers++;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Laser Frequency Doubler"), _locFile.Get("SpecialDescription", "Increases AP value of the laser.  Connect to couplers, cavities or other connected cavity components."));
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to laser couplers, laser cavities, frequency doublers or destabilisers.");
	}

	public override BlockTechInfo GetTechInfo()
	{
		// The continuous figure is PulsedApPerDoubler times ContinuousApMultiplier, passed through
		// R0; the pulsed figure is shown as is.
		return new BlockTechInfo().AddStatement(_locFile.Format("TechInfo_Increases", "AP increase for each doubler: {0}/pump volume for pulsed, {1}/pump volume for continuous lasers.", LaserConstants.PulsedApPerDoubler, (LaserConstants.PulsedApPerDoubler * LaserConstants.ContinuousApMultiplier).R0()));
	}
}
