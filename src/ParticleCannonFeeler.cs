/// <summary>
/// Feeler for particle cannon nodes, adding nothing to its generic base.
/// </summary>
public class ParticleCannonFeeler : GenericFeeler<ParticleCannonNode>
{
	public ParticleCannonFeeler(ParticleCannonNode node)
		: base(node)
	{
	}
}
