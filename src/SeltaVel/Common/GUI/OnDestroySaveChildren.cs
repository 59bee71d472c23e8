/*
 * Unparents every child when this component is destroyed, so the children outlive it.
 */
using UnityEngine;

namespace SeltaVel.Common.GUI
{
    public class OnDestroySaveChildren : MonoBehaviour
    {
        public void OnDestroy()
        {
            transform.DetachChildren();
        }
    }
}
