/// <summary>
/// Three focus settings: None at 0 as the default, then Bearing and Range.
/// </summary>
public enum TrackerFocus
{
	None,
	Bearing,
	Range
}
