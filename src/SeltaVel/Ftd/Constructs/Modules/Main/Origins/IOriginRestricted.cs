/*
 * Declares calls that register and unregister origin blocks, alongside queries for whether one
 * exists, its global position and the list of blocks.
 */
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Origins
{
    public interface IOriginRestricted : IRestrictedModuleInterface
    {

        bool OriginBlockExists();

        Vector3 GetOriginBlockGlobalPosition();

        void RegisterOrigin(OriginBlock B);

        void UnregisterOrigin(OriginBlock B);

        List<OriginBlock> OriginBlocks { get; }
    }
}
