/*
 * Gives the game position of a Force while the force is held and not deleted. After CleanUp drops
 * the reference, Valid stays false and Position is Vector3.zero.
 */
using SeltaVel.Core.Returns.Positions;
using UnityEngine;

namespace SeltaVel.Core.Returns.Positions
{
    public class PositionReturnForce : PositionReturnAbstract
    {
        private Force _f;

        public PositionReturnForce(Force f)
        {
            _f = f;
        }

        public override bool Valid => _f != null && !_f.Deleted;

        public override void CleanUp()
        {
            _f = null;
        }

        public override Vector3 Position => Valid ? _f.GetGamePositionOfForce() : Vector3.zero;
    }
}
