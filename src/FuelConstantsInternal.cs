/// <summary>
/// Integer limits: precalculations per frame, a priority range of -1 to 1 with its span of 2, and
/// exhaust rebuild frame delays.
/// </summary>
public class FuelConstantsInternal
{
	public const int PrecalcsPerFrame = 20;

	public const int MinPriority = -1;

	public const int MaxPriority = 1;

	public const int PriorityDiff = 2;

	public const int ExhaustRebuildFrameDelay = 5;

	public const int ExhaustRebuildMaxFrameDelay = 10;
}
