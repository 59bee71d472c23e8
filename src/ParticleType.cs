/// <summary>
/// Four particle types: Piercing at 0, then Impact, Emp, and Explosive at 3.
/// </summary>
public enum ParticleType
{
	Piercing,
	Impact,
	Emp,
	Explosive
}
