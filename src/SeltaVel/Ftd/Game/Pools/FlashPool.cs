/*
 * Spawns a short-lived laser pulse flash, only in full processor mode, as a fresh instance
 * destroyed after two seconds.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Unity;
using SeltaVel.Effects.Regulation;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
    public static class FlashPool
    {
        public static void ActivateLaserPulseHere(Vector3 position, float size)
        {
            if (ProcessorLoading.Instance.FullMode)
            {
                // Pulls the flash up to 0.5 units toward the camera.
                position = Vector3.MoveTowards(position, Get.CamData.Position, 0.5f);
                GameObject gameObject = R_Pools.LaserPulse.InstantiateACopy(position, Quaternion.identity);
                TransformOrganiser.Instance.Organise(gameObject.transform, "Laser flash");
                UnityEngine.Object.Destroy(gameObject, 2f);
            }
        }
    }
}
