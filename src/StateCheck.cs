/// <summary>
/// Ten state results, with Okay at 0 as the default and nine other states after it.
/// </summary>
public enum StateCheck
{
	Okay,
	DamagedAndSunk,
	DamageThresholdReached,
	TooFewBlocksAlive,
	DamagedInEnemyTerritory,
	NotProtected,
	SustainedByRepairs,
	NoHeartstone,
	FleeingCombat,
	OutOfControl
}
