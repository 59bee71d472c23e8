/// <summary>
/// Two jet generator modes: Power as 0, which is the default, and Energy as 1.
/// </summary>
public enum JetGeneratorMode
{
	Power,
	Energy
}
