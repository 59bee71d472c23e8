/// <summary>
/// Creates a fixed set of arms numbered 0 up to armCount minus 1 for one particle cannon node, and
/// tracks which arm is current. Selecting an arm clears it. An index outside that range throws.
/// </summary>
public class ParticleCannonArms
{
	public readonly int ArmCount;

	public readonly ParticleCannonArm[] Arms;

	public ParticleCannonArm CurrentArm;

	public ParticleCannonArms(ParticleCannonNode node, int armCount)
	{
		ArmCount = armCount;
		Arms = new ParticleCannonArm[armCount];
		for (int i = 0; i < armCount; i++)
		{
			Arms[i] = new ParticleCannonArm(node, i);
		}
	}

	public void SetCurrentArm(int index)
	{
		CurrentArm = Arms[index];
		CurrentArm.Clear();
	}
}
