/*
 * A launcher grenade that explodes after five seconds and, when its grid cast hits something, has
 * its velocity replaced by the first hit's ricochet of that velocity.
 */
using SeltaVel.Effects.Creators;
using UnityEngine;
using SeltaVel.GridCasts;

namespace SeltaVel.Ftd.Avatar.Items
{
    public class BouncyGrenade : LauncherGrenade
    {
        protected override float TimeBeforeExplode
        {
            get { return 5.0f; }
        }

        public override void RunCaster()
        {
            GridCastReturn ret = _caster.Update(transform.position);
            // A null return skips the step; otherwise the return is released whether or not
            // anything was hit.
            if (ret != null)
            {
                if (ret.HitSomething)
                {
                    Rigidbody.velocity = ret.FirstHit.Ricochet(Rigidbody.velocity);
                }
                ret.FinishedWithForNow();
            }
        }
    }
}
