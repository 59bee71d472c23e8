/*
 * Applies a spawn request on the client, either by rebuilding an existing force from the request's
 * blueprint or by placing the blueprint into the world. After either kind of work succeeds, it
 * queues a BlueprintSpawned RPC carrying the request's Identifier back to the server. For transfer
 * sources, SpawnRequest.GetBlueprint reads the incoming transfer store on a client, so that
 * transfer must already be registered. Spawns branch on Source: sub-objects attach to the
 * construct named by the reference frame view ID, prefabs are placed locally, and other sources go
 * through BlueprintInitialisation with damage flags chosen from the instance settings.
 */
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using UnityEngine;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.ExplodingTexts;
using SeltaVel.Ftd.Persistence.Inits;


namespace SeltaVel.Ftd.Multiplayer.Requests
{
    public static class ClientsideLogic
    {
        /// <summary>
        /// Localised texts for the on-screen spawn and retrofit messages, loaded once by the static
        /// constructor.
        /// </summary>
        public static ILocFile _locFile;

        static ClientsideLogic()
        {
            _locFile = Loc.GetFile("Multiplayer_ClientsideLogic");
        }

        //Mostly in RetrofitRequestSync

        //Done client side
        public static void _Client_RetrofitThisBlueprint(SpawnRequest R, NetworkViewID nvid)
        {
            // If the force is not found, only an error is logged: nothing is retrofitted and no
            // BlueprintSpawned RPC is queued.
            var findForce = ForceManager.Instance.GetForceByID(R.ForceIdToUse);
            if (findForce != null)
            {
                // Retrofit requests are not silent unless SetSilent was called on them.
                if (!R.Silent)
                    ExplodingTextOverlay.GetSingleton().DisplayText(_locFile.Format("Display_Retrofitted", "{0}Retrofitted", findForce.Name), 3f, 0.5f);
                RetrofitRequestSync.DoRetrofit(findForce, R.GetBlueprint(), nvid);

                //Tell the server this has been spawned
                Coms.AddRpc(new RpcRequest(n => ClientOutgoingRpcs.BlueprintSpawned(n, R.Identifier)));
            }
            else
            {
                AdvLogger.LogError($"Could not find force {R.ForceIdToUse.Id} in order to retrofit it");
            }
        }

        //Done client side
        public static void _Client_SpawnThisBlueprintIn(SpawnRequest R, NetworkViewID nvid)
        {
            if (!R.Silent)
            {
                ExplodingTextOverlay.GetSingleton().DisplayText(_locFile.Format("Display_Spawned", "{0}Spawned", R.GetBlueprint().blueprintName), 3f, 0.5f);
            }
            // For sub-objects, WorldPosition holds a position local to the reference frame (see
            // CreateSubObjectRequest) and is cast to Vector3i; the given network view ID is then
            // set on the new subconstruct.
            if (R.Source == SpawnSource.TransferDatabaseSubObject)
            {
                var US = BuildChecks.AddSubConstruct(R.ReferenceFrameViewId.NVID2C(),
                    (Vector3i)R.WorldPosition.ToSingle(), R.WorldRotation,
                    R.GetBlueprint(), false);
                US.MP.SetNvid(nvid);

            }
            else if (R.Source == SpawnSource.TransferDatabasePrefab)
            {
                // Prefab placement uses the integer position and the request's mirror info; no
                // network view ID is set on this path.
                PrefabSaveAndLoad.PlacePrefabLocal(R.GetBlueprint(), R.ReferenceFrameViewId.NVID2C(),
                    R.WorldRotation, R.WorldPosition.ToInt(), R.TeamToSpawnOn, R.Mirror);

            }
            else
            {
                // Default flags come from the instance's ConversionDamageMode, and stay None if
                // the mode matches no case below.
                SpawnInstructions spawn = SpawnInstructions.None;
                switch (InstanceSpecification.i.Header.CommonSettings.ConversionDamageModeForNewSpawns)
                {
                    case ConversionDamageMode.IgnoreDamage:
                        spawn = SpawnInstructions.IgnoreDamage | SpawnInstructions.PrepareForAction;
                        break;
                    //Destroys existing damage, then forces damage to all components, the self explanatory one
                    case ConversionDamageMode.ForceDamage:
                        spawn = SpawnInstructions.ForceDamage | SpawnInstructions.WipeState;
                        break;
                    //Trusts that they come with onboard damage, so does nothing, this is the default of spawn-instructions just so you know
                    case ConversionDamageMode.RetainDamage:
                        spawn = SpawnInstructions.MaintainState;
                        break;
                }
                
                // A non-zero value on the request replaces the mode's flags rather than adding to
                // them, e.g. a request made with PrepareForAction alone drops the IgnoreDamage
                // flag the instance mode would have given.
                if (R.SpawningInstructions != 0) 
                    spawn = R.SpawningInstructions;


                //This is what spawns the blueprint to the world
                BlueprintInitialisation initialisation = new BlueprintInitialisation
                {
                    ForceAdjuster = new SetForceId(R.ForceIdToUse),
                    FleetAdjuster = new SetFleetId(R.FleetIdToUse),
                    NetViewSetter = new SetNvid(nvid)
                };

                // Force, fleet and network view ID are applied by the adjusters set above, and
                // AssignNameToForce names the new force from the blueprint.
                initialisation.Run(new BlueprintPositioning(R.WorldPosition, R.GameWorldRotation),
                    new Blueprint2Construct(R.GetBlueprint(), spawn)
                    {
                        AssignNameToForce = true
                    },
                    R.TeamToSpawnOn);



            }

            //Tell the server this has been spawned
            Coms.AddRpc(new RpcRequest(n => ClientOutgoingRpcs.BlueprintSpawned(n, R.Identifier)));
        }
    }
}
