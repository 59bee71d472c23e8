using SeltaVel.Modding;

/// <summary>
/// Full module interface of the block type stores of a main construct; it adds nothing to IBlockToConstructBlockTypeStorage.
/// </summary>
public interface IConstructBlockTypeStorage : IBlockToConstructBlockTypeStorage, IRestrictedModuleInterface, IFullModuleInterface
{
}
