/// <summary>
/// Six power source kinds. None sits at 4, not 0, so the default value is Fuel.
/// </summary>
public enum PowerCreatorType
{
	Fuel,
	Electric,
	Steam,
	Nuclear,
	None,
	Jet
}
