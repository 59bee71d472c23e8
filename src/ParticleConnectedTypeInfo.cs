/// <summary>
/// Connection type info for particle cannon sets; an empty ConnectedTypeInfo subclass.
/// </summary>
public class ParticleConnectedTypeInfo : ConnectedTypeInfo
{
}
