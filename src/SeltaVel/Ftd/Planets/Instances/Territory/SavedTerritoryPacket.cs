/*
 * Holds two faction links, O and H, for saved territory. Copying and post-load setup both replace
 * null links with ObjectId.NoLinkage, and PostLoadInitiate then remaps each valid-looking id
 * through the faction specifications.
 */
using System;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Factions;

namespace SeltaVel.Ftd.Planets.Instances.Territory
{
    [Serializable]
    public struct SavedTerritoryPacket
    {
        public ObjectId O { get; set; }

        public ObjectId H { get; set; }

        public SavedTerritoryPacket DeepCopy() =>
            new SavedTerritoryPacket
            {
                O = O ?? ObjectId.NoLinkage,
                H = H ?? ObjectId.NoLinkage
            };

        public void PostLoadInitiate(FactionSpecifications factions)
        {
            O = O ?? ObjectId.NoLinkage;
            H = H ?? ObjectId.NoLinkage;

            // Ids that fail AppearsValid are kept as they are and skip the faction lookup.
            if (O.AppearsValid)
            {
                O = factions.GetId(O);
            }

            if (H.AppearsValid)
            {
                H = factions.GetId(H);
            }
        }
    }
}
