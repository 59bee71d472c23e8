/*
 * Full heat module that adds direct access to its IHotObject list on top of the restricted
 * interface.
 */
using System.Collections.Generic;
using SeltaVel.Blocks.Decorative;
using SeltaVel.Blocks.Feet;
using SeltaVel.Blocks.SoundBlocks;
using SeltaVel.Blocks.Tutorials;
using SeltaVel.Core.Collections;
using UnityEngine;
using SeltaVel.Modding;

public interface IHotObjects : IHotObjectsRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
    List<IHotObject> Modules { get; }
}
