/*
 * Pipe block that adds itself to the cannon's current arm as the feeler flows down. It refuses the
 * feeler once that arm's length reaches 1000.
 */
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

public class ParticleCannonPipe : ParticleCannonComponent
{
	public static ILocFile _locFile;

	protected override int ConnectionType => 0;

	static ParticleCannonPipe()
	{
		_locFile = Loc.GetFile("PAC_Component");
	}

	protected override bool CheckAccessToFeeler(ParticleCannonFeeler Feeler)
	{
		return Feeler.Node.Arms.CurrentArm.Length < 1000 && base.CheckAccessToFeeler(Feeler);
	}

	public override void FeelerFlowDown(ParticleCannonFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		Node.Arms.CurrentArm.AddPipe(this);
	}

	public override BlockTechInfo GetTechInfo()
	{
		BlockTechInfo blockTechInfo = new BlockTechInfo();
		// Charging rate scales with block size, e.g. a pipe using 3 array positions shows 3 ×
		// PipeEnergyPerSec, rounded.
		blockTechInfo.AddSpec(_locFile.Get("TechInfo_EnergyUse", "Energy charging rate"), string.Format("{0}/s", Rounding.R0(ParticleCannonConstants.PipeEnergyPerSec * (float)item.SizeInfo.ArrayPositionsUsed)));
		return blockTechInfo;
	}
}
