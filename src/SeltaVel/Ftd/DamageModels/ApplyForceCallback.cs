using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Ftd.DamageModels
{
    /// <summary>
    /// A callback which ends up being executed on the main thread. Applies an explosive force to the specified rigidbody.
    /// </summary>
    public struct ApplyForceCallback : ICallback
    {
        private readonly Rigidbody _rb;

        private readonly Vector3 _position;

        private readonly float _radius;

        private readonly float _force;

        /// <summary>
        /// Force is an impulse, so it is applied in full at once rather than spread over time.
        /// </summary>
        public ApplyForceCallback(Rigidbody rb, Vector3 position, float radius, float force)
        {
            this._rb = rb;
            this._position = position;
            this._radius = radius;
            this._force = force;
        }

        /// <summary>
        /// Unlike the damage callback, this is queued on clients too, so the physics still reacts
        /// locally.
        /// </summary>
        public void Enqueue()
        {
            GameEvents.Callbacks.DispatchToMainThread(this);
        }

        public void Do()
        {
            // The rigidbody may have been destroyed before the callback runs.
            if (this._rb != null)
            {
                // Upwards modifier 1 lifts the force origin slightly, so the push has an upward
                // component.
                this._rb.AddExplosionForce(this._force, this._position, this._radius, 1f, ForceMode.Impulse);
            }
        }
    }
}
