/*
 * Gives a moving aim point on a line fixed at construction, computed from the tracked object's
 * current safe position. Valid stays true until CleanUp drops the tracked object. Position reads
 * that object, so callers check Valid first.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
    public class OneTurnPosition : PositionReturnAbstract
    {
        public OneTurnPosition(Vector3 lineOrigin, Quaternion lineOrientation, float distanceDown, ThreadedGameObject currentPosition)
        {
            _lineOrigin = lineOrigin;
            _lineOrientation = lineOrientation;
            _distanceDown = distanceDown;
            _currentPosition = currentPosition;
        }

        public override bool Valid
        {
            get { return _currentPosition != null; }
        }

        public override void CleanUp()
        {
            _currentPosition = null;
        }

        public override Vector3 Position
        {
            // The line stays fixed while the tracked position moves, so each read can return a
            // different point.
            get { return MoveAToB.NextPointOnLine(_lineOrigin, _lineOrientation, _currentPosition.SafePosition, _distanceDown); }
        }

        private readonly Vector3 _lineOrigin;
        private readonly Quaternion _lineOrientation;
        private readonly float _distanceDown;
        private ThreadedGameObject _currentPosition;        
    }
}
