using SeltaVel.Modding;

/// <summary>
/// Full module interface of the block type stores of one construct or subconstruct; it adds nothing to IBlockToConstructBlockTypeStorageSpecific.
/// </summary>
public interface IBlockTypeStorageSpecific : IBlockToConstructBlockTypeStorageSpecific, IRestrictedModuleInterface, IFullModuleInterface
{
}
