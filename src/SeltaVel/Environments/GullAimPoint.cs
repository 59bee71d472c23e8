using SeltaVel.Core.Returns;
using UnityEngine;

namespace SeltaVel.Environments
{
    /// <summary>
    /// Gull target that follows a Transform live, so it gives no cached positions for objects that
    /// come and go.
    /// </summary>
    public class GullAimPoint : IPositionReturn
    {
        /// <summary>
        /// Redone system because the cached values from moving meant problems with temporarily inactive vehicles & what not.
        /// 
        /// With luck the new system is less buggy.
        /// </summary>

        //This is to force it to transition to invalid next method exec
        public Transform Transform { get; set; }
        /// <summary>
        /// Reading this after CleanUp throws, because Transform is then null; check Valid first.
        /// </summary>
        public Vector3 Position => Transform.position;

        public bool Valid => Transform != null;

        public void CleanUp()
        {
            Transform = null;
        }
    }
}
