/// <summary>
/// The huge propeller: a propeller whose size and thrust come from its item definition; it behaves
/// as Propeller.
/// </summary>
public class HugePropeller : Propeller
{
}
