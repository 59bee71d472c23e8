/// <summary>
/// Seven flat positions: none at 0, then corners and edges up to backEdge_All at 6.
/// </summary>
public enum enumBlockPositionsFlat
{
	none,
	frontCorner_PS,
	frontCorner_SP,
	backCorner_PS,
	backCorner_SP,
	frontEdge_All,
	backEdge_All
}
