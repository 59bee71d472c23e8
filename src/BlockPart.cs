/// <summary>
/// Declares an empty type with no members or behavior.
/// </summary>
public class BlockPart
{
}
