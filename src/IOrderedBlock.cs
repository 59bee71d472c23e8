/// <summary>
/// Gives a block an integer priority to order it against other blocks.
/// </summary>
public interface IOrderedBlock
{
	int Priority { get; }
}
