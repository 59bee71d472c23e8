/*
 * Carries out building operations on constructs: spawning vehicles, placing and removing blocks
 * and subconstructs, painting, and charging or refunding material. Server_ methods act locally and
 * then, when Net.IsServer, broadcast an RPC. The matching _Client_ methods repeat the change on
 * receiving machines, finding the construct by network view ID and doing nothing if it is missing.
 * Before any costed operation, SetTeam recalculates the payment and refund store groups for the
 * acting team at the operation's world position, and the charge and refund helpers then read those
 * groups.
 */
using System;
using UnityEngine;
using SeltaVel.Blocks;
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Planets.Factions;

namespace SeltaVel.Ftd.Avatar.Build
{
    public class mBuild
    {
        //...Singleton...//

        private static mBuild _instance = null;
        /// <summary>
        /// The single shared instance is created on first access.
        /// </summary>
        public static mBuild Instance
        {
            get { return _instance ?? (_instance = new mBuild()); }
        }

        private mBuild()
        {
        }

        //...Code...//

        private ResourceStoreGroup GroupOfStoresForPayment = new ResourceStoreGroup();
        /// <summary>
        /// Both groups hold whatever SetTeam last calculated, so the cost helpers act on the team
        /// and position of the most recent SetTeam call.
        /// </summary>
        private ResourceStoreGroup GroupOfStoresForRefunds = new ResourceStoreGroup();

        public void SetTeam(ObjectId team, Vector3 gameWorldPosition)
        {
            // The payment group is calculated with false and the refund group with true for the
            // same team and position.
            GroupOfStoresForPayment.CalculateForGameWorldPosition(team, gameWorldPosition, false);
            GroupOfStoresForRefunds.CalculateForGameWorldPosition(team, gameWorldPosition, true);
        }

        public MainConstruct Server_PlaceConstructable(Guid itemGuid, Vector3 worldPos, Quaternion worldRot, ObjectId team, NetworkPlayer sender)
        {
            NetworkViewID CNVID;

            SetTeam(team, worldPos);

            // The spawn happens on every machine that calls this method; only the network view
            // allocation and the broadcast depend on being the server.
            var C = AUX_CSpawn(itemGuid, worldPos, worldRot, team);

            //Pregensure the construct's network view

            if (Net.IsServer)
            {
                // On the server, a freshly allocated view ID is attached to the new construct, and
                // that same ID is sent to clients so they all refer to the construct by it.
                CNVID = C.MainMultiplayer.ProvideNetworkViewForNewBuild(Network.AllocateViewID());
            }
            else
            {
                CNVID = new NetworkViewID();
            }

            //Server sync

            if (Net.IsServer)
            {
                Force F = C.GetForce();
                Fleet FT = F.Fleet;

                // The force and fleet IDs go with the RPC so that clients can overwrite the IDs
                // generated by their own spawn.
                InstantComs.GetSingleton().SendRpc(new RpcRequest((n) => ServerOutgoingRpcs.PlaceConstructable(n, itemGuid, worldPos, worldRot, team.Id, CNVID, FT.Id, F.Id, sender)));
            }

            return C;
        }

        public void _Client_PlaceConstructable(Guid itemGuid, Vector3 worldPos, Quaternion worldRot, int team, NetworkViewID CNVID, FactionObjectId fleetId, ObjectId forceId, NetworkPlayer sender)
        {
            // The team arrives as an int over the network and is turned back into an ObjectId
            // before spawning.
            ObjectId t = FactionSpecifications.i.PostRPCIntToId(team);

            var M = AUX_CSpawn(itemGuid, worldPos, worldRot, t);

            M.MP.SetNvid(CNVID);

            // Copying the server's force and fleet IDs keeps the client's construct grouped the
            // same way as on the server.
            M.GetForce().Id = forceId;
            M.GetFleet().Id = fleetId;

            // Only the player who asked for the construct is switched to building on it.
            if (sender == Net.NetworkPlayer)
            {
                cBuild.GetSingleton().SwapToBuildOnNewConstruct(M);
            }
        }

        public MainConstruct AUX_CSpawn(Guid itemGuid, Vector3 worldPos, Quaternion worldRot, ObjectId team)
        {
            var nB = new BlueprintInitialisation();

            // The frame position is turned into a universal position through the main frame, and
            // the vehicle is spawned with the name "New vehicle", which is also assigned to its
            // force.
            var M = nB.Run(new BlueprintPositioning(PlanetList.MainFrame.FramePositionToUniversalPosition(worldPos), worldRot), new NewPlayerVehicleVehicleSpawning(itemGuid) { AssignNameToForce = true, NewVehicleName = "New vehicle" }, team);

            return M;
        }

        public bool Server_RemoveBlock(AllConstruct C, Vector3 localPosition, ObjectId team, IDamageLogger gunner)
        {
            // The conversion to Vector3i rounds the position, and this rounded value is also what
            // gets sent to clients.
            Vector3i AP = localPosition;
            Block b = C.AllBasicsRestricted.GetBlockViaLocalPosition(AP);

            SubConstruct sC = C.AllBasicsRestricted.GetSubConstructableViaLocalPosition(AP);

            // When the block at this spot is a subconstruct's active block, the subconstruct it
            // owns is removed rather than the one found by position.
            if (b && b.item.ItemType == enumItemType.subconstructableActiveBlock && b.SubConstruct != null)
            {
                sC = b.SubConstruct as SubConstruct;
            }

            // Whole subconstructs are destroyed without a refund or RPC here, and the method
            // reports success.
            if (sC != null)
            {
                sC.Main.SetDamager(gunner);

                sC.DestroyEverything();

                return true;
            }

            if (b && b.CanIRemoveBlock())
            {
                SetTeam(team, C.AllBasicsRestricted.LocalToGlobal(localPosition));

                // Only blocks that are still alive refund their redistribute material cost, which
                // is read before the block is removed.
                var RefundValue = (b.IsAlive ? b.GetBlockMaterialCost(ContentsCostType.Redistribute) : 0);
                C.AllBasics.PermanentlyRemoveBlock(b, true);
                C.Main.SetDamager(gunner);

                if (RefundValue > 0)
                {
                    RefundResourceCost(RefundValue);
                }

                if (Net.IsServer)
                {
                    InstantComs.GetSingleton().SendRpc(new RpcRequest((n) => ServerOutgoingRpcs.RemoveBlock(n, C.NetworkView.viewID, AP)));
                }

                return true;
            }

            // False means nothing at the position could be removed.
            return false;
        }

        public void _Client_RemoveBlock(NetworkViewID CNVID, Vector3 localPos)
        {
            AllConstruct C = NetworkViewConverter.NVID2C(CNVID);
            if (C != null)
            {
                Vector3i V = localPos;
                var b = C.AllBasicsRestricted.GetBlockViaLocalPosition(V);

                if (b)
                {
                    C.AllBasics.PermanentlyRemoveBlock(b, true);
                }
            }
        }

        public bool PlaceBlockOnConstructable(AllConstruct C, Guid itemGuid, Vector3 localPos, Quaternion localRotation, int colorIndex, ObjectId team, bool isPlacedAsAPrefab = false)
        {
            // A client places the block locally without the item lookup, interference check or
            // charge done on the server path.
            if (Net.IsClient)
            {
                return AUX_BPlace(C, itemGuid, localPos, localRotation, colorIndex, isPlacedAsAPrefab);
            }

            return Server_PlaceBlockOnConstructable(C, itemGuid, localPos, localRotation, colorIndex, team, isPlacedAsAPrefab);
        }

        public bool Server_PlaceBlockOnConstructable(AllConstruct C, Guid itemGuid, Vector3 localPos, Quaternion localRotation, int colorIndex, ObjectId team, bool isPlacedAsAPrefab = false)
        {
            ModificationComponentContainerItem MCC = Configured.i.Get<ModificationComponentContainerItem>();
            bool gottem;
            ItemDefinition I = MCC.Find(itemGuid, out gottem);
            if (!gottem)
            {
                AdvLogger.LogWarning($"Could not find the item {itemGuid}");
                return false;
            }

            Vector3i A = localPos;
            // The interference check runs before any resources are considered, so a build that
            // would overlap is rejected without touching the stores.
            if (!BuildChecks.LongBlockInterferenceChecker(C, A, localRotation, I, true))
            {
                AdvLogger.LogWarning("Caught an illegal build operation in mBuild");
                return false;
            }

            // The stores have to be recalculated for this team and position before
            // CheckResourceCost reads them.
            SetTeam(team, C.AllBasicsRestricted.LocalToGlobal(localPos));

            if (!CheckResourceCost(I))
            {
                AdvLogger.LogWarning("Caught an over-expensive build operation in mBuild");
                return false;
            }

            // The canonical GUID of the found definition is used from here on, for both placement
            // and the RPC.
            var hasWorked = AUX_BPlace(C, I.ComponentId.Guid, localPos, localRotation, colorIndex, isPlacedAsAPrefab);

            if (hasWorked)
            {
                // Material is charged only after AddBlock succeeds, so a failed placement costs
                // nothing.
                ChargeResourceCost(I);

                // Prefab placements are not broadcast one block at a time.
                if (Net.IsServer && !isPlacedAsAPrefab)
                {
                    InstantComs.GetSingleton().SendRpc(new RpcRequest((n) => ServerOutgoingRpcs.PlaceBlockOnConstructable(n, C.NetworkViewId, I.ComponentId.Guid, localPos, localRotation, colorIndex, isPlacedAsAPrefab)));
                }

                return true;
            }

            return false;
        }

        public void _Client_PlaceBlockOnConstructable(NetworkViewID CNVID, Guid itemGuid, Vector3 localPos, Quaternion localRotation, int colorIndex, bool isPlacedAsAPrefab)
        {
            AllConstruct C = NetworkViewConverter.NVID2C(CNVID);

            if (C != null)
            {
                AUX_BPlace(C, itemGuid, localPos, localRotation, colorIndex, isPlacedAsAPrefab);
            }
        }

        public bool AUX_BPlace(AllConstruct C, Guid itemGuid, Vector3 localPos, Quaternion localRotation, int colorIndex, bool isPlacedAsAPrefab = false)
        {
            ModificationComponentContainerItem MCC = Configured.i.Get<ModificationComponentContainerItem>();
            bool gottem;
            ItemDefinition I = MCC.Find(itemGuid, out gottem);
            // A new block is spawned from the definition and added with the given local position,
            // rotation and color, and AddBlock's result is returned.
            return C.AddBlock(I.SpawnBlock(), localPos, localRotation, colorIndex, isPlacedAsAPrefab);
        }

        // SubConstruct

        public SubConstruct Server_PlaceSubConstructableOnConstructable(AllConstruct C, Guid itemGuid, Vector3 localPos, Quaternion localRotation, ObjectId team, int colorIndex, NetworkPlayer playerOnNewSC = new NetworkPlayer())
        {
            ModificationComponentContainerItem MCC = Configured.i.Get<ModificationComponentContainerItem>();
            bool gottem;
            ItemDefinition I = MCC.Find(itemGuid, out gottem);
            if (!gottem)
            {
                AdvLogger.LogWarning($"Could not find the item {itemGuid}");
                return null;
            }

            // The world position is taken before adding so that the new subconstruct can be found
            // afterwards by turning it back into a rounded local position.
            Vector3 worldPos = C.myTransform.TransformPoint(localPos);

            SetTeam(team, C.AllBasicsRestricted.LocalToGlobal(localPos));

            if (!CheckResourceCost(I))
            {
                AdvLogger.LogWarning("Caught an over-expensive build operation in mBuild");
                return null;
            }

            // The new subconstruct is loaded with a copy of the parent's creator details.
            CreatorDetails newPlayer = C.CreatorDetails.Copy();

            if (C.AddSubConstructable(I.LoadSubConstruct(newPlayer), localPos, localRotation, colorIndex))
            {
                ChargeResourceCost(I);

                SubConstruct SC = C.AllBasicsRestricted.GetSubConstructableViaLocalPosition(C.AllBasicsRestricted.GlobalToLocalRounded(worldPos));


                if (Net.IsServer)
                {
                    // The server allocates the subconstruct's view ID and sends it, so clients
                    // give their copy the same ID.
                    var NVID = SC.MP.SetNvid(Network.AllocateViewID());

                    Coms.AddRpc(new RpcRequest((n) => ServerOutgoingRpcs.PlaceSubConstructableOnConstructable(n, C.NetworkViewId, itemGuid, localPos, localRotation, NVID, colorIndex, playerOnNewSC)));
                }

                // With the default NetworkPlayer argument, this switch happens only if that value
                // equals the local player.
                if (playerOnNewSC == Net.NetworkPlayer)
                {
                    cBuild.GetSingleton().SwapToBuildOnNewConstruct(SC);
                }

                return SC;
            }

            return null;
        }

        public void _Client_PlaceSubConstructableOnConstructable(NetworkViewID CNVID, Guid itemGuid, Vector3 localPos, Quaternion localRotation, NetworkViewID NVID, int colorIndex, NetworkPlayer playerOnNewSC)
        {
            AllConstruct C = NetworkViewConverter.NVID2C(CNVID);

            if (C != null)
            {
                ModificationComponentContainerItem MCC = Configured.i.Get<ModificationComponentContainerItem>();
                bool gottem;
                ItemDefinition I = MCC.Find(itemGuid, out gottem);

                Vector3 worldPos = C.myTransform.TransformPoint(localPos);

                CreatorDetails newPlayer = C.CreatorDetails.Copy();

                if (C.AddSubConstructable(I.LoadSubConstruct(newPlayer), localPos, localRotation, colorIndex))
                {
                    SubConstruct SC = C.AllBasicsRestricted.GetSubConstructableViaLocalPosition(C.AllBasicsRestricted.GlobalToLocalRounded(worldPos));

                    // The server's view ID is applied to the client's copy so that later RPCs
                    // resolve to it.
                    SC.MP.SetNvid(NVID);

                    if (playerOnNewSC == Net.NetworkPlayer)
                    {
                        cBuild.GetSingleton().SwapToBuildOnNewConstruct(SC);
                    }
                }
            }
        }

        //Painting

        public bool Server_PaintBlock(AllConstruct C, Vector3 LP, int index)
        {
            Block b = C.AllBasicsRestricted.GetBlockViaLocalPosition(LP);

            if (b)
            {
                // The index is stored as the block's color; the paint needs no resource check.
                b.SetColor(index);

                if (Net.IsServer)
                {
                    Coms.AddRpc(new RpcRequest((n) => ServerOutgoingRpcs.PaintBlock(n, C.NetworkViewId, LP, index)));
                }

                return true;
            }

            return false;
        }

        public void _Client_PaintBlock(NetworkViewID CNVID, Vector3 LP, int index)
        {
            AllConstruct C = NetworkViewConverter.NVID2C(CNVID);

            if (C != null)
            {
                Block b = C.AllBasicsRestricted.GetBlockViaLocalPosition(LP);

                if (b)
                {
                    b.SetColor(index);
                }
            }
        }

        public void ChargeResourceCost(ItemDefinition item)
        {
            // The charge uses the item's inventory material cost with resources, cast to float.
            ChargeResourceCost((float)item.GetInventoryMaterialCostWithResources());
        }

        public void ChargeResourceCost(ResourcePacket CRC)
        {
            ChargeResourceCost(CRC.Material);
        }

        public void ChargeResourceCost(float material)
        {
            // Whatever the payment stores cannot supply is returned and logged as an error instead
            // of being charged elsewhere.
            float F = GroupOfStoresForPayment.iMaterial.TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(material);

            if (F > 0)
            {
                AdvLogger.LogError($"Should not 'still need' resource cost during building but still needed {F}");
            }
        }

        public bool CheckResourceCost(ItemDefinition item)
        {
            // A build is allowed only if the payment stores hold at least the item's material
            // cost; for example, a quantity of 50 against a cost of 50 passes.
            return GroupOfStoresForPayment.iMaterial.Quantity >= item.Cost.Material;
        }

        public void RefundResourceCost(float costs)
        {
            // Any amount Give returns above zero becomes a resource dump at the refund group's
            // position for its team, so it is not lost.
            float F = GroupOfStoresForRefunds.iMaterial.Give(costs);

            if (F > 0)
            {
                ResourceDumpSync.CreateNewDump(GroupOfStoresForRefunds.UniversalPosition, GroupOfStoresForRefunds.Team, F);
            }
        }


        //Replacing

        public bool Server_ReplaceBlock(AllConstruct C, Vector3 LP, Quaternion LR, Guid itemGuid, int colorIndex, ObjectId team, IDamageLogger gunner)
        {
            // The removal result is ignored, and the removal is not undone if placement fails, so
            // a failed replace leaves the spot empty.
            Server_RemoveBlock(C, LP, team, gunner);
            return Server_PlaceBlockOnConstructable(C, itemGuid, LP, LR, colorIndex, team, false);
        }

    }

}
