/*
 * Position source that follows a projectile. It is valid while the projectile is non-null and
 * active, and it reports SafePosition then and Vector3.zero otherwise. CleanUp drops the
 * reference, which makes it invalid for good.
 */
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Ftd.Game.Pools;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class PositionReturnProjectile : PositionReturnAbstract
    {
        private IProjectile _t;
        public PositionReturnProjectile(IProjectile projectile)
        {
            _t = projectile;
        }
        public override bool Valid
        {
            get { return _t != null && _t.IsActive; }
        }
        public override void CleanUp()
        {
            _t = null;
        }
        public override Vector3 Position
        {
            get { return Valid ? _t.SafePosition : Vector3.zero; }
        }
    }
}
