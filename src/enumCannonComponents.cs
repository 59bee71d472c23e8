/// <summary>
/// Seven cannon part kinds, with blank at 0 as the default, up to recoilReducer at 6.
/// </summary>
public enum enumCannonComponents
{
	blank,
	firingPiece,
	barrel,
	ammoBox,
	predictor,
	suppressor,
	recoilReducer
}
