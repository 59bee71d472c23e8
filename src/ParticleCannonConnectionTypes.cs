/// <summary>
/// Single connection kind, Pipes, which equals 0 and is therefore the default value.
/// </summary>
public enum ParticleCannonConnectionTypes
{
	Pipes
}
