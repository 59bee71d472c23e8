/*
 * An AI block that lets the connected mainframe share detections with other vehicles, raising the
 * node's sharing range as feelers flow down. Its tooltip also reports ECM jamming whenever the
 * construct has any ECM strength.
 */
using UnityEngine;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Help;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;

public class AiInterVehicleTransmitter : AIComponent
{
	/// <summary>
	/// The sharing range this block grants to the node, 10000 by default.
	/// </summary>
	public float MaximumSharingRange = 10000f;
	public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile = SeltaVel.Localisation.Loc.GetFile("AI_InterVehicleTransmitter");
	public override void FeelerFlowDown(AiFeeler feeler)
	{
		// Taking the maximum means the node only gains range here. With the node at 5000 and this
		// block at 10000 the node ends at 10000, and another transmitter with a smaller range
		// cannot lower it.
		Node.DetectionSharingMaximumRange = Mathf.Max(Node.DetectionSharingMaximumRange, this.MaximumSharingRange);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.SpecialName, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Inter vehicle transmitter"), _locFile.Get("SpecialDescription", "Allows the transmitting of detections from the connected mainframe to mainframes on all other nearby vehicles")));
		MainConstruct mainConstruct = this.MainConstruct as MainConstruct;
		// Jam lines appear only when ECMStrength is above zero. The jam chance is multiplied by
		// 100 to show a percentage, so 0.25 becomes 25 before rounding.
		if (mainConstruct.ECMStrength > 0f)
		{
			tip.Add(Position.Unique2, new ProTipSegment_TextAdjustable(500, _locFile.Format("Tip_ECMJamChance", "Jam chance from hostile ECM: {0}%", Rounding.R0(100f * mainConstruct.ECMJamChance))));
			// The jammed line is added under the jam chance only while ECMJammed is set.
			if (mainConstruct.ECMJammed)
			{
				tip.Add(Position.Unique2, new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_ECMJammed", "Reception jammed")));
			}
		}
	}

	public override BlockTechInfo GetTechInfo()
	{
		return new BlockTechInfo().AddStatement(_locFile.Get("TechInfo_DetectionInfoIsShared", "When detection info is shared the other mainframe will use whichever source of position info is more accurate")).AddStatement(_locFile.Get("TechInfo_WirelessSnooperToDetect", "Using this transmitter allows an enemy with a Wireless Snooper to detect you")).AddStatement(_locFile.Get("TechInfo_EcmJammer", "Can be jammed by ECM signal jammers"));
	}

	protected override int ConnectionType
	{
		get
		{
			return 3;
		}
	}
}
