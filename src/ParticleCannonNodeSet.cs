/*
 * Set manager that creates particle cannon nodes and their feelers through its two factory
 * overrides. On construction it hooks its refresh to a change listener keyed by a fixed Guid, with
 * 1 passed as the second argument.
 */
using System;

public class ParticleCannonNodeSet : GovernedSetManager<ParticleCannonNode, ParticleCannonFeeler, ParticleConnectedTypeInfo, ParticleCannon>
{
	public ParticleCannonNodeSet(MainConstruct C)
		: base(C)
	{
		HookUpRefreshFunctionToAChangeListener(new Guid("d4a44a5b-0991-44b1-b0bc-25b68f6bf4e7"), 1f);
	}

	public override ParticleCannonFeeler MakeFeeler(ParticleCannonNode node)
	{
		return new ParticleCannonFeeler(node);
	}

	public override ParticleCannonNode MakeNode(AllConstruct C, ParticleCannon B)
	{
		return new ParticleCannonNode(C, B);
	}
}
