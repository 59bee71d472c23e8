/// <summary>
/// Three movement limit settings, with NoMovementBlockade at 0 as the default.
/// </summary>
public enum enumBattlingAndBlockadedFleetMoveLimitations
{
	NoMovementBlockade,
	NoMovementBlockadeAndBattle,
	FlagshipMovementBlockadeFlagshipMovementBattle
}
