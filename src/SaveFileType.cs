/// <summary>
/// Two save file kinds: Campaign at 0 and Adventure at 1.
/// </summary>
public enum SaveFileType
{
	Campaign,
	Adventure
}
