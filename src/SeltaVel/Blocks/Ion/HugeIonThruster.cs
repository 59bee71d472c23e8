/// <summary>
/// The huge ion thruster: an ion thruster whose size and thrust come from its item definition; it behaves as IonThruster.
/// </summary>
public class HugeIonThruster : IonThruster
{
}
