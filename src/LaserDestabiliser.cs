/*
 * Cavity-line block that, when a laser feeler flows down through it, runs the base handling and
 * then adds one to the feeler's destabiliser count. Its other members only supply the block's
 * localised tooltip, which says it releases cavity energy faster, and its connection instructions.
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

public class LaserDestabiliser : LaserCavitylinePiece
{
	public static ILocFile _locFile;

	/// <summary>
	/// Uses the same connection type, 2, as the frequency doubler.
	/// </summary>
	protected override int ConnectionType => 2;

	static LaserDestabiliser()
	{
		_locFile = Loc.GetFile("Laser_Destabiliser");
	}

	public override void FeelerFlowDown(LaserFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		feeler.destabilisers++;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Laser Destabiliser"), _locFile.Get("SpecialDescription", "Discharges energy from cavities quicker resulting in the same damage over a smaller window of time.  Connect to cavities or other connected cavity components." + GetConnectionText()));
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to laser couplers, laser cavities, frequency doublers or destabilisers.");
	}
}
