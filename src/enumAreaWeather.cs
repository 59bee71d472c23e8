/// <summary>
/// Six weather grades numbered from perfect at 0 up to cataclysmic at 5.
/// </summary>
public enum enumAreaWeather
{
	perfect,
	good,
	medium,
	bad,
	terrible,
	cataclysmic
}
