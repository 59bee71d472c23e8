/// <summary>
/// Reasons a weapon cannot fire; NA is 0 and the default. Members are numbered by position, so
/// inserting one renumbers every member after it.
/// </summary>
public enum CantFireReason
{
	NA,
	NoAmmo,
	NotOnTarget,
	CantAim,
	NoTarget,
	NoInternalAmmo,
	NotReloaded,
	WrongWeaponSlot,
	NotLoadedFromClip,
	CoolingDown,
	Waiting,
	ChargingUp,
	NotEnoughEnergy,
	Packing,
	MissingImportantComponent,
	HatchInTheWay,
	StaggerDelay,
	NoFreeWinch,
	FullSalvoNotReady,
	NoGaugeIncreases,
	NotEnoughStoredAmmo,
	NotEnoughStoredEnergy,
	WaitingForSyncedWeapon
}
