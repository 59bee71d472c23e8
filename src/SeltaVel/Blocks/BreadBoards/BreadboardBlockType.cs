namespace SeltaVel.Blocks.BreadBoards
{
	/// <summary>
	/// How a bread board block links into the mainframe's AI network; the value is its connection
	/// type. Standard is the ordinary AI link (type 0, as the AI connector), which passes through
	/// card slots on their non-card faces.
	/// </summary>
	public enum BreadboardBlockType
	{
		Standard = 0
	}
}
