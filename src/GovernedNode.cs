using JetBrains.Annotations;

/// <summary>
/// Node that belongs to one governing block (a controller, firing piece, engine...). The set
/// manager makes it when the governing block joins and spreads the network out from that block.
/// </summary>
public abstract class GovernedNode<TGoverningBlock> : NodeAbstract where TGoverningBlock : IGoverningBlock
{
	protected GovernedNode([NotNull] AllConstruct c, int maxComponentCount, TGoverningBlock governingBlock) : base(c, maxComponentCount)
	{
		GoverningBlock = governingBlock;
	}

	public TGoverningBlock GoverningBlock { get; private set; }

	public override string Name
	{
		get { return "Governed Node"; }
	}

	public override IGoverningBlock GetGoverningBlockIfOneExists()
	{
		return GoverningBlock;
	}
}
