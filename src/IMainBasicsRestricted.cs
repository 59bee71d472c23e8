/*
 * Looks up a SubConstruct by persistent index and returns resource costs by query type.
 */
using SeltaVel.Modding;

public interface IMainBasicsRestricted: IRestrictedModuleInterface
{
    SubConstruct GetSubConstruct(int PersistentSubConstructIndex);
    ResourcePacket GetResourceCost(ValueQueryType queryType);
}
