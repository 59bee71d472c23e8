/// <summary>
/// Four item states, Finding 0, Downloading 1, Finished 2 and Error 3, so the default is Finding.
/// </summary>
public enum WorkshopItemStatus
{
	Finding,
	Downloading,
	Finished,
	Error
}
