/// <summary>
/// Marks a construct that is a sub-construct of another.
/// </summary>
public interface ISubConstruct
{
}
