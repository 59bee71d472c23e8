/*
 * Specialises the generic overlap-check manager for constructs. Overlap tests call
 * StaticPhysics.CheckOverlap with the parent, the construct cast to a SubConstruct and a candidate
 * rotation. When a move is made, the base move logic runs first, then the rotation is queued on a
 * callback that later writes it into the construct's main-thread local rotation.
 */
using System.Runtime.CompilerServices;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.UniverseRepresentation;
using UnityEngine;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Common.Overlaps
{
    public class OverlapCheckManager : OverlapCheckManagerBase<AllConstruct>
    {
        /// <summary>
        /// Applies each queued rotation as the construct's main-thread local rotation when the
        /// callback queue is processed.
        /// </summary>
        private class CallbackMove : CallbackJustObjects<AllConstruct, Quaternion>
        {
            protected override void ApplyTo(AllConstruct toMove, Quaternion toApply)
            {
                toMove.GameObject.MainThreadLocalRotation = toApply;
            }
        }

        private readonly CallbackMove _callback = new CallbackMove();

        public OverlapCheckManager(AxesCount axes, Quaternion initialLocalRotation) : base(axes, initialLocalRotation)
        {
        }

        public override void DoTheMove
            (
                float azimuth, 
                float elevation, 
                Quaternion directionAsQuaternion, 
                AllConstruct objectTransform
            )
        {
            base.DoTheMove(azimuth, elevation, directionAsQuaternion, objectTransform);
            // The rotation is not applied here. It is queued and written later by
            // CallbackMove.ApplyTo.
            _callback.Enqueue(objectTransform, directionAsQuaternion);
        }
        
        protected override bool DoComparison(AllConstruct objectTransform, AllConstruct parentTransform, Quaternion directionAsQuaternion)
        {
            // objectTransform must really be a SubConstruct, or this cast throws
            // InvalidCastException.
            return StaticPhysics.CheckOverlap(parentTransform, (SubConstruct)objectTransform, directionAsQuaternion);
        }
    }
}
