/// <summary>
/// Contract with one method, CleanUp, which takes no arguments and returns nothing.
/// </summary>
public interface IDestroySet
{
    void CleanUp();
}
