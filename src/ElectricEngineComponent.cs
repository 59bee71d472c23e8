/// <summary>
/// Abstract block component typed to the electric engine node, feeler and connected-type info.
/// </summary>
public abstract class ElectricEngineComponent : BlockComponent<ElectricEngineNode, ElectricEngineFeeler, ElectricEngineConnectedTypeInfo>
{
}
