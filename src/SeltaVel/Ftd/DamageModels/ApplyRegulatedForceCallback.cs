/*
 * Queues an explosive push for an IExplosionRegulator to run on the main thread. Enqueue
 * dispatches the callback, and Do forwards force, position and radius to the regulator's
 * AddExplosiveForce, doing nothing if the regulator is null. ExplosionExtras uses it for debris
 * and single-block damage objects.
 */
using SeltaVel.Common.Explosions;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Ftd.DamageModels
{
    public struct ApplyRegulatedForceCallback : ICallback
    {
        private readonly IExplosionRegulator _rb;

        private readonly Vector3 _position;

        private readonly float _radius;

        private readonly float _force;

        public ApplyRegulatedForceCallback(IExplosionRegulator rb, Vector3 position, float radius, float force)
        {
            this._rb = rb;
            this._position = position;
            this._radius = radius;
            this._force = force;
        }

        public void Enqueue()
        {
            GameEvents.Callbacks.DispatchToMainThread(this);
        }

        public void Do()
        {
            if (this._rb != null)
            {
                this._rb.AddExplosiveForce(this._force, this._position, this._radius);
            }
        }
    }
}
