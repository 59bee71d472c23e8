/*
 * A minimal view of a projectile for following: active flag, position and tooltip.
 */
using SeltaVel.Core;
using UnityEngine;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ftd.Game.Pools
{
    public interface IProjectileFollow
    {
        bool IsActive { get; }

        Vector3 Position { get; }

        IToolTip GetInfo();
    }
}
