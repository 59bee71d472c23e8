/*
 * Server side of commodity gifting. While in Give mode, each RunFixedUpdate moves material from
 * the team's resource store to the closest force of the same faction. The mode arrives through
 * SetMode from a linked client component or through the Server_SetMode RPC.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.AchievementsAndStats;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.FromTheDepths.Planets;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.ResourceStorage
{
    public class sResourceStorage : MonoBehaviour, I_s_sResourceStorage, I_cResourceStorage_sResourceStorage
    {
        private ObjectId _team;

        private PlayerResourceProcurementMode Mode = PlayerResourceProcurementMode.Idle;

        public void SetTeam(ObjectId team)
        {
            _team = team;
        }

        public void RunFixedUpdate()
        {
            if (Mode == PlayerResourceProcurementMode.Idle) return;

            var force = ForceManager.Instance.GetClosestForceToThisUniversePoint(PlanetList.MainFrame.FramePositionToUniversalPosition(transform.position), t => t.FactionId == _team);

            if (force == null || force.Deleted) return;

            var store = ResourceManager.GetResourceStore(_team);

            var targetStore = force.GetResourceStore();

            if (Mode == PlayerResourceProcurementMode.Give)
            {
                // The per-step cap is the larger of 100 times the time scale and the target's
                // maximum material times deltaTime over 20. For example, a maximum of 200000 with
                // deltaTime 0.02 gives 200, which beats 100 at time scale 1.
                var maxGiftPerStep = Mathf.Max(100*Time.timeScale, targetStore.iMaterial.Maximum*Time.deltaTime/20);

                // Never more than the team holds or the target has room for; the clamp also keeps
                // it non-negative.
                var giftAmount = Mathf.Min((float)store.iMaterial.Quantity, targetStore.iMaterial.HeadRoom);

                giftAmount = Mathf.Clamp(giftAmount, 0, maxGiftPerStep);

                if (giftAmount > 0)
                {
                    store.iMaterial.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(giftAmount);
                    targetStore.iMaterial.Give(giftAmount);
                    FtdAchievementAndStatListener.Instance.CommoditiesGifted(giftAmount);
                }
            }
        }

        public void SetMode(PlayerResourceProcurementMode mode)
        {
            Mode = mode;
        }

        [RPC]
        void Server_SetMode(int mode)
        {
            Mode = (PlayerResourceProcurementMode) mode;
        }
    }
}
