
/// <summary>
/// Feeler for jet networks that carries a piped intake, a generator and a pipe index.
/// </summary>
public class JetFeeler : GenericFeeler<JetNode>
{
	public JetFeeler(JetNode node) : base(node)
	{
	}

	public JetIntakePiped PipedIntake;

	public JetGenerator Generator;

	public int CurrentPipeIndex;
}
