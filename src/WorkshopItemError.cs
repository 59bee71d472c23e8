/// <summary>
/// Six error states: None at 0 as the default, then five failure kinds.
/// </summary>
public enum WorkshopItemError
{
	None,
	SaveError,
	DownloadError,
	FindError,
	FileZeroBytes,
	ItemIsForDifferentGame
}
