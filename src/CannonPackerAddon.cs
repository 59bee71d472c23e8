/*
 * Base for add-on blocks attached to a packing node. During a feeler pass it counts connections
 * whose sender type is 1, both in total and those on its own node, and passes every connection to
 * the subclass hook. FeelerFlowDown zeroes both counters before the base class handles the feeler.
 * Once linked, it builds a footer tooltip from the node's packing stats; AppendSpecial runs first,
 * even when the block is not linked.
 */
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public abstract class CannonPackerAddon : CannonComponent
{
	public static ILocFile _locFile;

	protected override int ConnectionType => 0;

	public int OwnNodeConnections { get; protected set; }
	public int TotalConnections { get; protected set; }

	static CannonPackerAddon()
	{
		_locFile = Loc.GetFile("CRAM_PackerAddon");
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", "Connect to packers", true);
	}

	public override void UpdateConnectedTypeInfo(CramConnectedTypeInfo connectedTypeInfo)
	{
		// Only sender type 1 is counted here; connections of any type still reach
		// SpecialUpdateConnectedTypeInfo below.
		if (connectedTypeInfo.SenderConnectionType == 1)
		{
			if (connectedTypeInfo.Node == Node)
			{
				OwnNodeConnections++;
			}
			TotalConnections++;
		}
		SpecialUpdateConnectedTypeInfo(connectedTypeInfo);
	}

	public override void FeelerFlowDown(CramFeeler feeler)
	{
		// Zeroed first so the counts reflect only the current pass rather than piling up across
		// passes.
		OwnNodeConnections = 0;
		TotalConnections = 0;
		base.FeelerFlowDown(feeler);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		AppendSpecial(tip);
		if (!LinkedUp)
		{
			return;
		}
		int width = 500;
		// Health packed per second is the packing rate times health per payload, plus the
		// hardening rate times hardener health per payload. It is then scaled by the fuse health
		// factor when a fusing box exists.
		float capacity = CramConstants.HealthPerPayload * Node.Stats.TotalPerSec + CramConstants.HardenerHealthPerPayload * Node.Stats.HardPerSec;
		if (Node.FusingBox != null)
		{
			float fuseHealthFactor = Node.FusingBox.FusingData.FuseHealthFactor;
			capacity *= fuseHealthFactor;
		}
		tip.Add(Position.Footer, new ProTipSegment_Text(width, _locFile.Format("Tip_ConnectedPackers", "Connected packers: <<{0}>>", TotalConnections)));
		tip.Add(Position.Footer, new ProTipSegment_Text(width, _locFile.Format("Tip_Capacity", "Capacity: <<{0}>>", Rounding.R0(Node.Stats.MaxCapacity))));
		Node.GoverningBlock.AppendBoxStats(tip, width);
		tip.Add(Position.Footer, new ProTipSegment_Text(width, _locFile.Format("Tip_PackingRate", "Packing rate: <<{0}/s>>", Node.Stats.TotalPerSec)));
		tip.Add(Position.Footer, new ProTipSegment_Text(width, _locFile.Format("Tip_MaxPackingTime", "Max packing time: <<{0}s>>", Rounding.R2(Node.Stats.MaxPackTime))));
		// Material per second is the packing rate times ammo per payload, divided by the
		// material-to-ammo ratio.
		tip.Add(Position.Footer, new ProTipSegment_Text(width, _locFile.Format("Tip_PackingAmmoUse", "Packing material use: <<{0}/s>>", Rounding.R2(Node.Stats.TotalPerSec * CramConstants.AmmoPerPayload / GameConstants.MaterialToAmmoRatio))));
		tip.Add(Position.Footer, new ProTipSegment_Text(width, _locFile.Format("Tip_HealthPacked", "Health packed: <<{0}/s>>", capacity)));
		tip.SetSpecial_Interaction(_locFile.Get("Tip_PressQToInteract", "Press <<Q>> to interact with the cannon", true));
	}

	protected abstract void SpecialUpdateConnectedTypeInfo(CramConnectedTypeInfo connectedTypeInfo);

	protected abstract void AppendSpecial(ProTip tip);
}
