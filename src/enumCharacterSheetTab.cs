/// <summary>
/// Four tabs: essentials at 0, and explicit debug 1, utilities 3 and weapons 4. No member is 2, so
/// casting 2 gives an unnamed value.
/// </summary>
public enum enumCharacterSheetTab
{
	essentials,
	debug = 1,
	utilities = 3,
	weapons = 4
}
