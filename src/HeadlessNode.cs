/*
 * Base for nodes with no governing block: it reports a fixed name and always returns null for the
 * governing block.
 */
using JetBrains.Annotations;

public abstract class HeadlessNode : NodeAbstract
{
	public HeadlessNode([NotNull] AllConstruct c, int maxComponentCount) : base(c, maxComponentCount)
	{
	}

	public override string Name
	{
		get { return "Headless Node"; }
	}

	public override IGoverningBlock GetGoverningBlockIfOneExists()
	{
		return null;
	}
}
