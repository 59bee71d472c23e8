/*
 * Gives a followed transform an 8-unit trigger sphere on its own gravity-free rigidbody. The
 * rigidbody is moved onto the target every physics step, and the object destroys itself once the
 * target is gone.
 */
using UnityEngine;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Help;
using SeltaVel.Modding;
using SeltaVel.Core.Constants;

namespace SeltaVel.Ftd.Avatar
{
	public class InteractColliderRigidbodyFollower : MonoBehaviour
    {
        /// <summary>
        /// Call once after adding the component; FixedUpdate relies on the rigidbody created here.
        /// </summary>
        public void Setup(IscControl instance, Transform toFollow)
        {
            i_Control = instance;
            _toFollow = toFollow;

            SphereCollider col = gameObject.AddComponent<SphereCollider>();
            col.radius = 8;
            col.isTrigger = true;

            _rigidbody = gameObject.AddComponent<Rigidbody>();
            _rigidbody.useGravity = false;
        }
        public void FixedUpdate()
        {
            if (_toFollow != null)
            {
                _rigidbody.MovePosition(_toFollow.position);
            }
            else
            {
                // Destroying the whole object removes the collider and rigidbody along with this
                // component.
                Destroy(gameObject);
            }
        }

        private IscControl i_Control = null;
        private Transform _toFollow = null;
        private Rigidbody _rigidbody = null;
    }
}
