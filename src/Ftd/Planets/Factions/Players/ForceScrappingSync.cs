/*
 * Scraps forces, the network-aware way, either into dead blueprints or destroying them completely,
 * for forces both in play and out of play. Each public entry point queues an RPC on a client and
 * calls the matching underscore method anywhere else. The out-of-play underscore methods also
 * queue the RPC when running as server, then act only if the force is still in the expected state.
 * The in-play methods start scrapping on the force's main construct, choosing the dump type from
 * the construct state. The out-of-play work creates a resource dump on non-clients and then marks
 * the force dead or deletes it. A single lazily created instance is reached through Instance.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Constructs.Modules.Main.Scrapping;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;

namespace Ftd.Planets.Factions.Players
{
    public class ForceScrappingSync
    {
        public void ScrapOutOfPlayAndMakeDeadBlueprint(Force f, ObjectId factionToBenefit)
        {
            if (Net.IsClient)
            {
                // On a client the request only goes out as an RPC, and no local change is made.
                Coms.AddRpc(new RpcRequest(n => MixedDirectionRpcs.ScrapOutOfPlayToDeadBlueprint(n, f, factionToBenefit)));
            }
            if (!Net.IsClient)
            {
                _ScrapOutOfPlayAndMakeDeadBlueprint(f, factionToBenefit);
            }
        }

        /// <summary>
        /// Runs on the host or in single player, and also wherever the RPC handler calls it. A
        /// server queues the same RPC before acting locally.
        /// </summary>
        public void _ScrapOutOfPlayAndMakeDeadBlueprint(Force f, ObjectId factionToBenefit)
        {
            if (Net.IsServer)
            {
                Coms.AddRpc(new RpcRequest(n => MixedDirectionRpcs.ScrapOutOfPlayToDeadBlueprint(n, f, factionToBenefit)));
            }

            // It is possible (if a deadly threat approaches) that a blueprint will Come to Life
            // between the original scrap decision to scrap and this function being run. If this
            // has happened, we don't want to scrap it now
            if (f.State == enumForceState.OutOfPlay)
            {
                DoTheScrapOutOfPlayAndMakeDeadBlueprint(f, factionToBenefit);
            }
        }

        /// <summary>
        /// Makes an in play force dead including it's resource cost in the dump.
        /// </summary>
        public void ScrapInPlayAndMakeDeadBlueprint(Force f, ObjectId factionToBenefit)
        {
            if (Net.IsClient)
            {
                Coms.AddRpc(new RpcRequest(n => MixedDirectionRpcs.ScrapInPlayToDeadBlueprint(n, f, factionToBenefit)));
            }
            if (!Net.IsClient)
            {
                _ScrapInPlayAndMakeDeadBlueprint(f, factionToBenefit);
            }
        }

        /// <summary>
        /// Makes an in play force dead including it's resource cost in the dump.
        /// </summary>
        public void _ScrapInPlayAndMakeDeadBlueprint(Force f, ObjectId factionToBenefit)
        {
            // A null force is logged with its stack trace, and nothing else happens.
            if (f == null)
            {
                AdvLogger.LogError("ScrapInPlayAndMakeDeadBlueprint called with null force- assume forces IDs are not synced and fix this!!", LogOptions.IncludeStackTrace);
            }
            else
            {
                MainConstruct theCore = f.C;
                if (theCore != null && !theCore.Destroyed)
                {
                    // Normal and frozen constructs are scrapped with their resources dumped. Dead
                    // ones are scrapped without a dump. Any other state only logs a warning.
                    if (theCore.State == enumConstructableState.normal || theCore.State == enumConstructableState.frozen)
                    {
                        theCore.ScrappingRestricted.StartScrap(enumScrapType.makedeadblueprint, enumDumpType.Dump);
                    }
                    else if (theCore.State == enumConstructableState.dead)
                    {
                        theCore.ScrappingRestricted.StartScrap(enumScrapType.makedeadblueprint, enumDumpType.DontDump);
                    }
                    else
                    {
                        AdvLogger.LogWarning($"Could not scrap in play to make dead blueprint on {theCore.GetForce().Name} because state was {theCore.State}.", LogOptions.IncludeStackTrace);
                    }
                }
                else
                {
                    // Reached when the construct is null or already destroyed. With a null
                    // construct, the name in the message is empty.
                    AdvLogger.LogWarning("Could not 'scrap in play' to make dead blueprint on " + theCore?.GetForce().Name + " because Construct was null.", LogOptions.IncludeStackTrace);
                }
            }
        }

        public void ScrapInPlayAndCompletelyDestroy(Force f)
        {
            if (Net.IsClient)
            {
                Coms.AddRpc(new RpcRequest(n => MixedDirectionRpcs.ScrapInPlayAndCompletelyDestroy(n, f)));
            }
            if (!Net.IsClient)
            {
                _ScrapInPlayAndCompletelyDestroy(f);
            }
        }

        public void _ScrapInPlayAndCompletelyDestroy(Force f)
        {
            if (f == null)
            {
                AdvLogger.LogWarning("Scrap in play and completely destroy has been called with a null force- assume forces IDs are not synced and fix this!!", LogOptions.IncludeStackTrace);
            }
            else
            {
                // Unlike the dead-blueprint version, a destroyed construct is not filtered out
                // here, and a null construct is ignored silently.
                MainConstruct c = f.C;
                if (c != null)
                {
                    // Normal constructs are scrapped with a dump, and dead ones are wiped at once.
                    // Any other state does nothing.
                    if (c.State == enumConstructableState.normal)
                    {
                        c.ScrappingRestricted.StartScrap(enumScrapType.destroy, enumDumpType.Dump);
                    }
                    else if (c.State == enumConstructableState.dead)
                    {
                        c.DestroyCompletely(DestroyReason.Wiped, true);
                    }
                }
            }
        }

        public void ScrapOutOfPlayAndCompletelyDestroy(Force f)
        {
            if (Net.IsClient)
            {
                Coms.AddRpc(new RpcRequest(n => MixedDirectionRpcs.ScrapOutOfPlayAndCompletelyDestroy(n, f)));
            }
            if (!Net.IsClient)
            {
                _ScrapOutOfPlayAndCompletelyDestroy(f);
            }
        }

        public void _ScrapOutOfPlayAndCompletelyDestroy(Force f)
        {
            // A server queues the same RPC before checking the state locally.
            if (Net.IsServer)
            {
                Coms.AddRpc(new RpcRequest(n => MixedDirectionRpcs.ScrapOutOfPlayAndCompletelyDestroy(n, f)));
            }
            
            // It is possible (if a deadly threat approaches) that a blueprint will Come to Life
            // between the original scrap decision to scrap and this function being run. If this
            // has happened, we don't want to scrap it now
            if (f.State == enumForceState.Dead || f.State == enumForceState.Blueprint)
            {
                // Only dead or blueprint forces are removed. The resources go to the force's own
                // faction.
                DoTheScrapOutOfPlayAndDestroy(f, f.FactionId);
            }
        }

        private void DoTheScrapOutOfPlayAndMakeDeadBlueprint(Force f, ObjectId teamToReceiveResource)
        {
            // Only non-clients with a source create the resource dump. MakeDeadBlueprint runs on
            // every machine regardless.
            if (Net.NotClient && f.Source != null)
            {
                ResourcePacket resourceValueOfForce = f.Source.GetResourceCost(ValueQueryType.AliveSub);
                resourceValueOfForce.Material += f.ZENLELIX.Material;
                // The material value is the alive cost of the source, plus the ZENLELIX material,
                // plus its energy converted to material. For example, a cost of 100, material of
                // 20 and energy of 50, with EnergyPerMaterial at 5, give 130.
                resourceValueOfForce.Material += f.ZENLELIX.Energy / FuelConstants.EnergyPerMaterial;
                ResourceDumpSync.CreateNewDump(f.GetUniversalPositionOfForce(false), teamToReceiveResource, resourceValueOfForce.Material, 0f);
            }
            f.MakeDeadBlueprint();
        }

        private void DoTheScrapOutOfPlayAndDestroy(Force f, ObjectId teamToReceiveResource)
        {
            // The same resource calculation as above, with the dump placed at the force's
            // universal position.
            if (Net.NotClient && f.Source != null)
            {
                ResourcePacket resourceValueOfForce = f.Source.GetResourceCost(ValueQueryType.AliveSub);
                resourceValueOfForce.Material += f.ZENLELIX.Material;
                resourceValueOfForce.Material += f.ZENLELIX.Energy / FuelConstants.EnergyPerMaterial;
                ResourceDumpSync.CreateNewDump(f.GetUniversalPositionOfForce(false), teamToReceiveResource, resourceValueOfForce.Material, 0f);
            }

            // Deletion happens only on the main thread. On any other thread the force stays and an
            // error is logged, although the dump has already been created.
            if (Aux.IsMainThread)
            {
                ForceManager.Instance.DeleteForce(f);
            }
            else
            {
                AdvLogger.LogError("Should not be trying to delete forces from a background thread", LogOptions.IncludeStackTrace);
            }
        }

        static ForceScrappingSync _instance = null;
        /// <summary>
        /// Lazily creates the single instance. The private constructor means there is no other way
        /// to get one.
        /// </summary>
        public static ForceScrappingSync Instance { get { return _instance ?? (_instance = new ForceScrappingSync()); } }
        private ForceScrappingSync() { }
    }
}
