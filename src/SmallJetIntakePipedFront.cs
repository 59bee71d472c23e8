/// <summary>
/// Piped intake variant adding nothing; its slot count still comes from IsSmallVersion in ItemSet.
/// </summary>
public class SmallJetIntakePipedFront : JetIntakePiped
{
}
