/// <summary>
/// Marks the hand-held items of the character (CharacterItem and its kinds); nothing is asked of
/// it.
/// </summary>
public interface IItemAssembly
{
}
