/*
 * Points one repair arm's beam at its target block each frame. bRepair sets engaged and target,
 * and Update shows the beam and the repair effect while the block is not alive but not deleted.
 * Otherwise it turns the arm back and hides the effect after a short delay.
 */
using SeltaVel.Core.Types;
using SeltaVel.Core.CSharp;
using SeltaVel.Effects.Creators.Lasers;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Repair
{
    public class RepairArmLaser : MonoBehaviour
    {
        public bool engaged;
        public Block target;

        public LaserBeamFixedTarget laserBeam;
        public GameObject effect;

        public float lastActive;

        public void Start()
        {
            laserBeam = gameObject.EnsureComponent<LaserBeamFixedTarget>();
            laserBeam.SetWidth(0.1f);
            laserBeam.SetRange(100);

            // The effect is created once here; Update only moves it and shows or hides it.
            effect = R_Avatars.RepairEffect.InstantiateACopy(transform.position, transform.rotation);
        }

        public void OnDestroy()
        {
            // Unity's bool check is false for a destroyed object, so an effect that is already
            // gone is skipped.
            if (effect)
            {
                Destroy(effect);
            }
        }

        public void Update()
        {
            if (engaged && target != null && !target.IsAlive && target.IsNotDeleted)
            {
                Vector3 tPos = target.GameWorldPosition;

                Vector3 dir = (tPos - transform.position);

                transform.forward = dir.normalized;

                laserBeam.fixedTarget = tPos;

                effect.transform.position = tPos;
                effect.SetActive(true);

                laserBeam.isActive = true;
                lastActive = Time.time;
            }
            else
            {
                // The idle pose faces against the parent's right axis, so this component needs a
                // parent transform.
                transform.forward = -transform.parent.right;

                laserBeam.fixedTarget = Vector3.zero;

                laserBeam.isActive = false;

                // The effect stays visible until 0.5 s after the last active frame, so brief gaps
                // in targeting do not hide it.
                if (Time.time - lastActive > 0.5f)
                {
                    effect.SetActive(false);
                }
            }
        }
    }
}
