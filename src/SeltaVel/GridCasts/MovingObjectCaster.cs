/*
 * Casts ahead of a moving point by estimating its velocity from the positions and times of
 * successive Update calls, then grid-casting against every construct over the distance it covers
 * in one fixed physics step.
 */
using UnityEngine;

namespace SeltaVel.GridCasts
{
    public class MovingObjectCaster //  a cast for MOVING objects
    {
        private GridCasting _ourCaster = new GridCasting();

        private Vector3 _lastPosition;
        private float _lastTime;

        private Vector3 _velocity = Vector3.zero;

        public GridCastReturn Update(Vector3 position)
        {
            // The first call, and any repeat call within the same frame time, leaves the velocity
            // unchanged.
            if (_lastTime != 0 && Time.time != _lastTime)
            {
                _velocity = (position - _lastPosition) / (Time.time - _lastTime);
            }

            _lastPosition = position;
            _lastTime = Time.time;


            if (_velocity != Vector3.zero)
            {
                // Example: moving 2 m in 0.1 s gives 20 m/s; with a fixed step of 0.02 s the ray
                // is 0.4 m long.
                _ourCaster.Setup(position, _velocity, _velocity.magnitude * Time.fixedDeltaTime, 1, true);
                var hits = _ourCaster.AllConstructs(StaticConstructablesManager.constructables);
                return hits;
            }

            // Null while the velocity is still zero, including on the very first call.
            return null;
        }
    }
}
