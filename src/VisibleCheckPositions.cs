/// <summary>
/// Ten check positions numbered 0 to 9, followed by NB_POSITIONS, whose value 10 equals their
/// count; new positions must go before it to keep that true.
/// </summary>
public enum VisibleCheckPositions
{
	Center,
	TopLeft,
	TopRight,
	BottomLeft,
	BottomRight,
	CenterFar,
	TopLeftFar,
	TopRightFar,
	BottomLeftFar,
	BottomRightFar,
	NB_POSITIONS
}
