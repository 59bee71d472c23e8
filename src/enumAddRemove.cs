/// <summary>
/// Nine values, from add at 0 as the default to ENEMY_TERRITORY at 8.
/// </summary>
public enum enumAddRemove
{
	add,
	remove,
	neither,
	cannotAfford,
	paint,
	placesubconstructable,
	placeprefab,
	getprefab,
	ENEMY_TERRITORY
}
