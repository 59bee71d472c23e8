/// <summary>
/// Pipe that also marks the current arm as terminated once the feeler reaches it.
/// </summary>
public class ParticleCannonPipeEnd : ParticleCannonPipe
{
	public override void FeelerFlowDown(ParticleCannonFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		Node.Arms.CurrentArm.HasTerminator = true;
	}
}
