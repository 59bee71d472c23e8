/// <summary>
/// Exposes only the time an object was created, as a float.
/// </summary>
public interface IDistance
{
    float TimeCreated { get; }
}
