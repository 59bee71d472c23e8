/*
 * Declares the abstract block component that binds heart stone nodes, feelers and connected type
 * info together.
 */
using SeltaVel.Core;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Logger;
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Blocks.Heartstones
{
    public abstract class HeartStoneComponent : BlockComponent<HeartStoneNode, HeartStoneFeeler, HeartStoneConnectedTypeInfo>
    {
    }
}
