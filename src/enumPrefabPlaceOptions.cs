/// <summary>
/// Prefab placement modes: into empty space, overwriting, overwriting after clearing space, or
/// removal.
/// </summary>
internal enum enumPrefabPlaceOptions
{
	placeInEmpty,
	placeOverwrite,
	placeOverwriteClearSpace,
	remove
}
