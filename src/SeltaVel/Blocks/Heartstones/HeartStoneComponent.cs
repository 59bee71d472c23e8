using SeltaVel.Core;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Logger;
using SeltaVel.Ftd.Avatars.Capabilities.Avatars;
using SeltaVel.Ftd.Avatars.Interfaces;
using SeltaVel.Ftd.Avatars.Interfaces.Vessels;
using SeltaVel.Ftd.DamageModels.Parts;
using SeltaVel.Ftd.Planets.Build;
using SeltaVel.Ftd.StrategicAi;
using SeltaVel.Ftd.Structural.Damage;
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Blocks.Heartstones
{
    /// <summary>
    /// Shared base for heart stone blocks, tying together the node, feeler and connected type info
    /// used by this block family.
    /// </summary>
    public abstract class HeartStoneComponent : BlockComponent<HeartStoneNode, HeartStoneFeeler, HeartStoneConnectedTypeInfo>
    {
    }
}
