/*
 * Keeps one camera mode together with pose values and puts a camera transform back into that mode
 * when Reset is called. Reset also turns positionOrbit into firstPerson for good. GetTheLastState
 * applies the same mapping but leaves the stored mode unchanged. The detached and fixedOutside
 * modes reattach the camera under the head using lp and lr. The unparented mode places it in world
 * space using p and r.
 */
using UnityEngine;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.GridCasts;
using SeltaVel.Core.Returns;
using SeltaVel.GridCasts.Interfaces;

namespace SeltaVel.Ftd.Avatar.Movement
{
    public class CamState
    {
        enumCameraState state;
        public Vector3 p;
        public Quaternion r;
        public Vector3 lp;

        /// <summary>
        /// The parameters come in the order state, lp, p, lr, r, which is not the field order, so
        /// callers passing arguments by position must follow this order.
        /// </summary>
        public CamState(enumCameraState state, Vector3 lp, Vector3 p, Quaternion lr, Quaternion r)
        {
            this.state = state;
            this.p = p;
            this.r = r;
            this.lp = lp;
            this.lr = lr;
        }

        public Quaternion lr;
        public Vector3 DLP;
        public float desiredFixedOutsideDistance;
        /// <summary>
        /// Only stores the two values; Reset does not read them.
        /// </summary>
        public void SetFixedOutsideParameters(Vector3 DLP, float desireddistance)
        {
            this.DLP = DLP;
            this.desiredFixedOutsideDistance = desireddistance;
        }

        /// <summary>
        /// Reports positionOrbit as firstPerson and returns any other mode unchanged, without
        /// writing to the stored mode.
        /// </summary>
        public enumCameraState GetTheLastState()
        {
            if(this.state == enumCameraState.positionOrbit)
            {
                return enumCameraState.firstPerson;
            }
            else
            {
                return this.state;
            }
        }

        /// <summary>
        /// The orbit mode is converted before the branches, so it falls into the firstPerson
        /// branch. Any mode not listed below leaves the camera untouched.
        /// </summary>
        public void Reset(Transform camera,Transform head)
        {
            if (state == enumCameraState.positionOrbit)
            {
                state = enumCameraState.firstPerson;
            }

            if (state == enumCameraState.detached)
            {
                camera.parent = head;
                camera.localPosition = lp;
                camera.localRotation = lr;
            }
            else if(state == enumCameraState.firstPerson)
            {
                camera.parent = head;
                camera.localPosition = Vector3.zero;
                camera.localRotation = Quaternion.identity;
            }
            else if (state == enumCameraState.fixedOutside)
            {
                camera.parent = head;
                camera.localPosition = lp;
                camera.localRotation = lr;
            }
            else if(state == enumCameraState.unparented)
            {
                // The camera is detached first, so p and r are applied as world position and
                // rotation.
                camera.parent = null;
                camera.position = p;
                camera.rotation = r;
            }
        }
    }
}
