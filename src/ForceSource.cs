/// <summary>
/// Eight source kinds; Unknown is 0 and the default.
/// </summary>
public enum ForceSource
{
	Unknown,
	UnloadedFile,
	Blueprint,
	PristineBlueprint,
	FactionDesign,
	RepairingFactionDesign,
	LiveConstructable,
	NotUsed
}
