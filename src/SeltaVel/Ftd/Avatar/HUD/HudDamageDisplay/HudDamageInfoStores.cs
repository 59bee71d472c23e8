/*
 * Maps faction ids to their HudDamageInfoStore and passes calls on either to every store or to the
 * store for one team.
 */
using System.Collections.Generic;

using SeltaVel.Core.Id;
using SeltaVel.Ftd.DamageModels;

namespace SeltaVel.Ftd.Avatar.HUD.HudDamageDisplay
{
    public class HudDamageInfoStores
    {
        public Dictionary<ObjectId, HudDamageInfoStore> Stores = new Dictionary<ObjectId, HudDamageInfoStore>();

        /// <summary>
        /// Damage for a team with no allocated store is dropped without notice.
        /// </summary>
        public void NewDamageInfo(ObjectId team, int change, DamageType type)
        {
            if (Stores.TryGetValue(team, out var ret)) ret.NewDamageInfo(change, type);
        }

        public void Clear()
        {
            foreach (var store in Stores.Values) store.Clear();
        }

        /// <summary>
        /// Adds stores only for ids not yet present, so existing totals survive and duplicate ids
        /// in the list add nothing.
        /// </summary>
        public void Allocate(List<ObjectId> allFactions)
        {
            foreach (var factionId in allFactions)
                if (!Stores.TryGetValue(factionId, out var store))
                {
                    store = new HudDamageInfoStore();
                    Stores[factionId] = store;
                }
        }

        public void RemoveAnExpiredEntry()
        {
            foreach (var store in Stores.Values) store.RemoveAnExpiredEntry();
        }

        public bool GetStore(ObjectId myTeam, out HudDamageInfoStore store)
        {
            return Stores.TryGetValue(myTeam, out store);
        }
    }
}
