/// <summary>
/// The huge jet: a jet whose size and thrust come from its item definition; it behaves as Jet.
/// </summary>
public class HugeJet : Jet
{
}
