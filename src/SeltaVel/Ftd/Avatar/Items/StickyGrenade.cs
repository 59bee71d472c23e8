/*
 * Grenade that explodes after 6 seconds and, until it has stuck, attaches to the first thing it
 * reaches, found either by a physics collision or by the grid cast in RunCaster. Stick records the
 * contact point in the target's local space and removes the Rigidbody and SphereCollider. After
 * that, LateUpdate moves the grenade to that point every frame so it follows the target.
 */
using UnityEngine;
using SeltaVel.Modding;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Core.Constants;
using SeltaVel.GridCasts;
using SeltaVel.Common.Colliders;

namespace SeltaVel.Ftd.Avatar.Items
{
    public class StickyGrenade : LauncherGrenade
    {
        protected override float TimeBeforeExplode
        {
            get { return 6f; }
        }

        private Transform target;
        private Vector3 targetpos;
        private bool stickied;

        public void OnCollisionEnter(Collision collision)
        {
            if (!stickied)
            {
                Vector3 pointOfContact = collision.contacts[0].point;
                Stick(collision.contacts[0].otherCollider.transform, pointOfContact);
            }
        }

        public void Stick(Transform T, Vector3 point)
        {
            target = T;
            // Stored in local space so the grenade keeps its spot when the target moves or
            // rotates.
            targetpos = target.InverseTransformPoint(point);
            stickied = true;
            Destroy(GetComponent<Rigidbody>());
            Destroy(((SphereCollider)GetComponent(typeof(SphereCollider))));
        }

        public void LateUpdate()
        {
            if (stickied && target != null)
                transform.position = target.TransformPoint(targetpos);
        }

        public override void RunCaster()
        {
            // Once stuck, no further casts are run.
            if (!stickied)
            {
                GridCastReturn gridCastReturn = _caster.Update(transform.position);
                if (gridCastReturn != null)
                {
                    if (gridCastReturn.HitSomething)
                        //Stick
                        Stick(gridCastReturn.FirstHit.DamageableObject.transform, gridCastReturn.FirstHit.InPointGlobal);
                    gridCastReturn.FinishedWithForNow();
                }
            }
        }
    }
}
