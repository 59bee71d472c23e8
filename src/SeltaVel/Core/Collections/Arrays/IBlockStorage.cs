/*
 * Block storage that adds ReadAlive, which looks up a T by Vector3i; T must derive from Block.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Collections.Arrays
{
    public interface IBlockStorage<T> : IStorage<T> where T : global::Block
    {
        T ReadAlive(Vector3i LP);
    }
}
