/// <summary>
/// Five stages numbered 0 to 4, from Ai to Physics; declaration order fixes each value.
/// </summary>
public enum ThreadSequenceAiPropulsionPhysics
{
	Ai,
	BreadboardAndPid,
	Propulsion,
	Rudders,
	Physics
}
