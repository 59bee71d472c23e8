/*
 * Forms the base for particle cannon pipe parts. Each part remembers which arm of its node it was
 * reached through. The secondary action passes to the node's governing block, and the tooltip
 * shows that block's stats once connected.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public abstract class ParticleCannonComponent : BlockComponent<ParticleCannonNode, ParticleCannonFeeler, ParticleConnectedTypeInfo>
{
	public static ILocFile _locFile = Loc.GetFile("PAC_Component");

	/// <summary>
	/// Stays -1 until a feeler reaches this component.
	/// </summary>
	public int _armIndex = -1;

	public override void Secondary(Transform T)
	{
		// Does nothing when there is no node.
		if (Node != null)
		{
			// A melee lens opens its base cannon UI. Any other governing block handles the action
			// itself.
			if (Node.GoverningBlock is ParticleCannonMeleeLens particleCannonMeleeLens)
			{
				particleCannonMeleeLens.BasePacUi(T);
			}
			else
			{
				Node.GoverningBlock.Secondary(T);
			}
		}
	}

	public override void FeelerFlowDown(ParticleCannonFeeler feeler)
	{
		// The arm index is read from the node's current arm before the base handling.
		_armIndex = feeler.Node.Arms.CurrentArm.Index;
		base.FeelerFlowDown(feeler);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		int supplementaryInfo = 500;
		tip.SetSpecial(UniqueTipType.Name, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Particle cannon pipe"), _locFile.Get("SpecialDescription", "Increases particle pipe arm power")));
		if (LinkedUp)
		{
			Node.GoverningBlock.AppendBaseStats(tip, supplementaryInfo);
		}
		else
		{
			// Without a link there are no stats to show, so a not-connected warning takes their
			// place.
			tip.SetSpecial(UniqueTipType.NumbersSuchAsCylinderHealth, new ProTipSegment_TextAdjustable(supplementaryInfo, _locFile.Get("Tip_NotConnected", "<!Not Connected.!> Connect to particle cannon pipe ")));
		}
		tip.SetSpecial(UniqueTipType.ClickCommand, new ProTipSegment_TextAdjustableRight(supplementaryInfo, _locFile.Get("Tip_PressQToEdit", "Press <<Q>> to edit the particle cannon")));
	}
}
