/*
 * Copies every design, corporation, generic fleet and special fleet of one faction specification
 * into another. Each entry is taken through DeepCopy, its ids are passed through
 * ReturnForDifferentFaction with the target faction's id, any target entry already holding that id
 * is removed, and the copy is appended. The four sections run one after another and share only the
 * target id read at the start.
 */
using System.Linq;
using SeltaVel.Core.Id;
using static SeltaVel.Core.UniverseRepresentation.UniMath;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Corporations;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Factions.GenericFleets;
using SeltaVel.Ftd.Planets.Factions.SpecialFleets;

namespace SeltaVel.FromTheDepths.Planets
{
    public static class FactionMerge
    {
        public static void Merge(FactionSpecificationFaction toMerge, FactionSpecificationFaction into)
        {
            // The target's id is read once and used for every retagged id below, including the
            // corporation ids that designs refer to.
            var newId = into.Id.Id;
            
            // Designs
            foreach (var wsfd in toMerge.Designs.Designs)
            {
                var designClone = wsfd.DeepCopy();
                designClone.Id = designClone.Id.ReturnForDifferentFaction(newId);
                designClone.CorporationID = designClone.CorporationID.ReturnForDifferentFaction(newId);

                // The lookup uses the already retagged id, so merging the same design twice
                // replaces the earlier copy rather than adding a second one.
                var existingDesign = into.Designs.GetDesign(designClone.Id);
                if (existingDesign != null) into.Designs.RemoveDesign(existingDesign);
                into.Designs.Designs.Add(designClone);

                // Subscription ids inside the copied design are retagged too, the same way as the
                // design's own ids.
                foreach (var subscriptions in designClone.GenericFleetSubscriptions)
                {
                    subscriptions.Id = subscriptions.Id.ReturnForDifferentFaction(newId);
                }
            }
            
            // Corps
            foreach (var wsfc in toMerge.Corporations.Corporations)
            {
                var corpClone = wsfc.DeepCopy();
                corpClone.Id = corpClone.Id.ReturnForDifferentFaction(newId);

                var existingCorp = into.Corporations.GetCorporation(corpClone.Id);
                if (existingCorp != null) into.Corporations.RemoveCorporation(existingCorp);
                into.Corporations.Corporations.Add(corpClone);
            }
            
            // Fleets
            foreach (var wsgf in toMerge.GenericFleets.GenericFleets)
            {
                var cloneFleet = wsgf.DeepCopy();
                cloneFleet.Id = cloneFleet.Id.ReturnForDifferentFaction(newId);

                var existingFleet = into.GenericFleets.GetFleet(cloneFleet.Id);
                if (existingFleet != null) into.GenericFleets.RemoveGenericFleet(existingFleet);
                into.GenericFleets.GenericFleets.Add(cloneFleet);
            }
            
            // Special fleets
            foreach (var ssf in toMerge.SpecialFleets.SpecialFleets)
            {
                var clone = ssf.DeepCopy();
                clone.Id = clone.Id.ReturnForDifferentFaction(newId);

                var existing = into.SpecialFleets.GetFleet(clone.Id);
                if (existing != null) into.SpecialFleets.RemoveSpecialFleet(existing);
                into.SpecialFleets.SpecialFleets.Add(clone);
                    
                // Blueprint references are rebuilt into a new list of retagged ids, replacing the
                // list the copy came with.
                clone.Blueprints = clone.Blueprints.Select(t => t.ReturnForDifferentFaction(newId)).ToList();
            }
        }
    }
}
