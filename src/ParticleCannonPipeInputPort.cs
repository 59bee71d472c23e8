/*
 * Input port block that lets a cannon arm loop back into its own cannon. When the feeler arrives,
 * the port flags the current arm as having a port, but only if the block one step along the port's
 * local forward is the governing cannon, the port is alive, and one of the cannon's connection
 * points sits at the port's own local position. Unlike pipes, it neither calls the base flow-down
 * nor adds itself to the arm. Its tech info shows the attenuation and damage factors as
 * percentages, plus the rate of one pipe.
 */
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class ParticleCannonPipeInputPort : ParticleCannonComponent
{
	public static ILocFile _locFile;

	protected override int ConnectionType => 0;

	static ParticleCannonPipeInputPort()
	{
		_locFile = Loc.GetFile("PAC_Node");
	}

	public override void FeelerFlowDown(ParticleCannonFeeler feeler)
	{
		Block aliveBlockInItemGroupViaLocalPosition = GetConstructableOrSubConstructable().AllBasicsRestricted.GetAliveBlockInItemGroupViaLocalPosition(LocalPosition + LocalForward, GetBlockType());
		ParticleCannon pac = Node.GoverningBlock;
		// All three checks must hold; e.g. a port facing the cannon at a spot with no connection
		// point leaves HasPort unchanged.
		if (aliveBlockInItemGroupViaLocalPosition == pac && IsAlive && pac.Connections.Any((ParticleCannonConnectionPoint x) => x.GetLocalPosition(pac) == LocalPosition))
		{
			Node.Arms.CurrentArm.HasPort = true;
		}
	}

	public override BlockTechInfo GetTechInfo()
	{
		BlockTechInfo blockTechInfo = new BlockTechInfo();
		blockTechInfo.AddSpec(_locFile.Get("TechInfo_AttenuationModifier", "Damage loss reduced to"), string.Format("{0}%", Rounding.R0(100f * ParticleCannonConstants.PortAttenuationFactor)));
		blockTechInfo.AddSpec(_locFile.Get("TechInfo_DamageReducedTo", "Damage reduced to"), string.Format("{0}%", Rounding.R0(100f * ParticleCannonConstants.PortDamageFactor)));
		blockTechInfo.AddSpec(_locFile.Get("TechInfo_EnergyUse", "Energy charging rate"), string.Format("{0}/s", Rounding.R0(ParticleCannonConstants.PipeEnergyPerSec)));
		return blockTechInfo;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(default(UniqueTipType), new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Particle cannon input port"), _locFile.Get("SpecialDescription", "Allows a particle pipe arm to terminate back into the main cannon")));
	}
}
