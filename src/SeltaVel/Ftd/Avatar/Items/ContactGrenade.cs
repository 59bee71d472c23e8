using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Items
{
    /// <summary>
    /// Explodes on first contact, either through physics collision or by the caster sweep hitting a
    /// grid.
    /// </summary>
    public class ContactGrenade : LauncherGrenade
    {
        // Called when the grenade hits something
        public void OnCollisionEnter(Collision collision)
        {
            // Explode on contact
            Explode();
        }

        /// <summary>
        /// Fallback: the grenade explodes after 10 seconds even if it never touches anything.
        /// </summary>
        protected override float TimeBeforeExplode => 10.0f;

        public override void RunCaster()
        {
            var hit = _caster.Update(transform.position);
            if (hit != null)
            {
                if (hit.HitSomething)
                {
                    // Explode if we hit something
                    Explode();
                }
                // The cast return is released whether or not it hit anything.
                hit.FinishedWithForNow();
            }
        }
    }
}
