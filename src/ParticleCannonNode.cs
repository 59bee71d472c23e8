/*
 * Governed node for a particle cannon block. It passes the construct, 6000 and the cannon to its
 * base, and holds the arm set that InitArms builds, which pipe blocks reach through
 * Arms.CurrentArm.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Types;

public class ParticleCannonNode : GovernedNode<ParticleCannon>
{
	public static ILocFile _locFile;

	public ParticleCannonArms Arms;

	static ParticleCannonNode()
	{
		_locFile = Loc.GetFile("PAC_Node");
	}

	public ParticleCannonNode(AllConstruct C, ParticleCannon B)
		: base(C, 6000, B)
	{
	}

	public void InitArms(int armCount)
	{
		Arms = new ParticleCannonArms(this, armCount);
	}

	protected override void OnNodeDestroy()
	{
	}
}
