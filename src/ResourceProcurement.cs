/// <summary>
/// Ten levels with explicit numbers from Empty at 0 to Full at 100; OnePercent, FivePercent and
/// TenPercent carry the number in their names.
/// </summary>
public enum ResourceProcurement
{
	Empty = 0,
	OnePercent = 1,
	FivePercent = 5,
	TenPercent = 10,
	Minimal = 20,
	Low = 30,
	Medium = 50,
	High = 70,
	SuperHigh = 80,
	Full = 100
}
