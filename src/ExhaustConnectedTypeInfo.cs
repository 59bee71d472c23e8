/// <summary>
/// Connection type data for exhaust parts; it adds nothing to the base type.
/// </summary>
public class ExhaustConnectedTypeInfo : ConnectedTypeInfo
{
}
