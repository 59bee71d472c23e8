/// <summary>
/// Empty ConnectedTypeInfo subtype used as MissileBlockComponent's third base type argument.
/// </summary>
public class MissileConnectedTypeInfo : ConnectedTypeInfo
{   
}
