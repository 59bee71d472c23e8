/*
 * Slows a ragdoll body in water and removes its GameObject 300 seconds after Start. Each frame it
 * compares the body's height with the world water level. Below it, drag is heavy and gravity is
 * off; above it, drag grows with speed and gravity is on. Start caches the transform and rigidbody
 * that this per-frame check reads.
 */
using SeltaVel.Ftd.Planets.World;
using JetBrains.Annotations;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
    public class AutomatonRagdoll : MonoBehaviour
    {
        // Assigns transform and rigidbody
        public Transform myTransform;

        public Rigidbody myRigidbody;

        public void Start()
        {
            myTransform = transform;
            myRigidbody = GetComponent<Rigidbody>();

            Destroy(gameObject, 300);
        }

        // Update is called once per frame
        public void Update()
        {
            WaterLevelDragControl();
        }

        // Manages the slowing of the physics items when in water
        private void WaterLevelDragControl()
        {
            if (myTransform.position.y < WorldSpecification.i.Physics.WaterLevel)
            {
                myRigidbody.drag      = 15;
                myRigidbody.useGravity = false;
            }
            else
            {
                var vel = myRigidbody.velocity;
                vel.y = 0;

                // Only horizontal speed counts here, and drag rises with its square: a horizontal
                // speed of 5 gives 0.1 * 25 = 2.5. Below a speed of 1 the floor of 0.1 applies.
                var drag = 0.1f * Mathf.Pow(vel.magnitude, 2);
                drag = Mathf.Max(drag, 0.1f);

                myRigidbody.drag             = drag;
                myRigidbody.useGravity = true;
            }
        }
    }
}
