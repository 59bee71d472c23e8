/// <summary>
/// Display progress of an interaction message: not yet, displaying or displayed.
/// </summary>
public enum enumInteractionMessageState
{
	notYet,
	displaying,
	displayed
}
