/*
 * Receives build RPCs on a networked component and forwards them to mBuild.Instance, always
 * passing the team stored by SetTeam, so SetTeam must run before any build call. Each [RPC] method
 * resolves the construct from its NetworkViewID, ignores the call if that fails, rebuilds the item
 * Guid from four ints and then calls its unnetworked_ counterpart or mBuild directly. The
 * unnetworked_ methods take the construct and Guid as they are, for direct calls. After placing a
 * subconstruct, the server answers the sender with Client_NewConstructableToBuildOn, and this
 * component's own copy of that method only logs an error.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Id;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Core.Types;
using SeltaVel.Core;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build
{
    internal class sBuild : MonoBehaviour, I_s_sBuild, I_cBuild_sBuild
    {
        /// <summary>
        /// Owning team passed to every forwarded action; it keeps its default value until SetTeam
        /// is called.
        /// </summary>
        private ObjectId team;

        private I_sBuild_cBuild i_sBuild_cBuild;

        /// <summary>
        /// Cached in Awake and used to send the Client_NewConstructableToBuildOn reply.
        /// </summary>
        private NetworkView _netView;

        public void Awake()
        {
            _netView = GetComponent<NetworkView>();
        }

        public void SetTeam(ObjectId team)
        {
            this.team = team;
        }

        public void unnetworked_Set_I_sBuild_cBuild(I_sBuild_cBuild i_sBuild_cBuild)
        {
            this.i_sBuild_cBuild = i_sBuild_cBuild;
        }

        /// <summary>
        /// The team and world position are set on mBuild first, so the charge is applied against
        /// this team.
        /// </summary>
        public void ChargeResourceCost(ResourcePacket CRC, Vector3 gameWorldPosition)
        {
            mBuild.Instance.SetTeam(team, gameWorldPosition);
            mBuild.Instance.ChargeResourceCost(CRC);
        }

        [RPC]
        public void Server_RemoveBlock(NetworkViewID CNVID, Vector3 localPosition)
        {
            AllConstruct allConstruct = NetworkViewConverter.NVID2C(CNVID);

            if (allConstruct != null)
            {
                unnetworked_Server_RemoveBlock(allConstruct, localPosition);
            }
        }

        /// <summary>
        /// The construct's gunner reward is passed along with the removal.
        /// </summary>
        public bool unnetworked_Server_RemoveBlock(AllConstruct C, Vector3 localPosition)
        {
            return mBuild.Instance.Server_RemoveBlock(C, localPosition, team, C.GetGunnerReward());
        }

        [RPC]
        public void Server_PlaceBlockOnConstructable(NetworkViewID CNVID, int i1, int i2, int i3, int i4, Vector3 localPos, Quaternion localRotation, int colorIndex)
        {
            AllConstruct allConstruct = NetworkViewConverter.NVID2C(CNVID);

            if (allConstruct != null)
            {
                unnetworked_Server_PlaceBlockOnConstructable(allConstruct, Conversions.IntsToGuid(i1, i2, i3, i4), localPos, localRotation, colorIndex);
            }
        }

        public bool unnetworked_Server_PlaceBlockOnConstructable(AllConstruct C, Guid itemGuid, Vector3 localPos, Quaternion localRotation, int colorIndex, bool isPlacedAsAPrefab = false)
        {
            return mBuild.Instance.Server_PlaceBlockOnConstructable(C, itemGuid, localPos, localRotation, colorIndex, team, isPlacedAsAPrefab);
        }

        /// <summary>
        /// When buildOnNewSC is false, a default NetworkPlayer is passed instead of playerOnNewSC.
        /// </summary>
        public void unnetworked_Server_PlaceSubConstructableOnConstructable(AllConstruct C, Guid itemGuid, Vector3 localPos, Quaternion localRotation, int colorIndex, bool buildOnNewSC = true, UnityEngine.NetworkPlayer playerOnNewSC = default(NetworkPlayer))
        {
            mBuild.Instance.Server_PlaceSubConstructableOnConstructable(C, itemGuid, localPos, localRotation, team, colorIndex, buildOnNewSC ? playerOnNewSC : default(NetworkPlayer));
        }

        [RPC]
        public void Server_PlaceSubConstructableOnConstructable(NetworkViewID CNVID, int i1, int i2, int i3, int i4, Vector3 localPos, Quaternion localRotation, NetworkMessageInfo info, int colorIndex)
        {
            AllConstruct allConstruct = NetworkViewConverter.NVID2C(CNVID);

            if (allConstruct != null)
            {
                SubConstruct subConstruct = mBuild.Instance.Server_PlaceSubConstructableOnConstructable(allConstruct, Conversions.IntsToGuid(i1, i2, i3, i4), localPos, localRotation, team, colorIndex);
                
                if (subConstruct != null)
                {
                    // The reply is queued through Coms rather than sent at once; it goes to the
                    // original sender with the new subconstruct's view id captured by the lambda.
                    Coms.AddRpc(new RpcRequest((NetworkView n) => _netView.RPC("Client_NewConstructableToBuildOn", info.sender, subConstruct.NetworkViewId)));
                }
            }
        }

        public void unnetworked_Server_PlaceConstructable(Guid itemGuid, Vector3 worldPos, Quaternion worldRot)
        {
            // The local path also moves the local builder onto the new construct; the RPC version
            // below places the construct but does nothing with the result.
            MainConstruct mainConstruct = mBuild.Instance.Server_PlaceConstructable(itemGuid, worldPos, worldRot, team, UnityEngine.Network.player);
            cBuild.GetSingleton().SwapToBuildOnNewConstruct(mainConstruct);
        }

        [RPC]
        public void Server_PlaceConstructable(int i1, int i2, int i3, int i4, Vector3 worldPos, Quaternion worldRot, NetworkMessageInfo info)
        {
            Guid itemGuid = Conversions.IntsToGuid(i1, i2, i3, i4);
            MainConstruct mainConstruct = mBuild.Instance.Server_PlaceConstructable(itemGuid, worldPos, worldRot, team, info.sender);
        }

        /// <summary>
        /// Only logs an error on this component.
        /// </summary>
        [RPC]
        public void Client_NewConstructableToBuildOn(NetworkViewID NVID)
        {
            AdvLogger.LogError("Should never be called");
        }

        [RPC]
        public void Server_PaintBlock(NetworkViewID CNVID, Vector3 localPosition, int colorIndex)
        {
            AllConstruct allConstruct = NetworkViewConverter.NVID2C(CNVID);
            if (allConstruct != null)
            {
                unnetworked_Server_PaintBlock(allConstruct, localPosition, colorIndex);
            }
        }

        public bool unnetworked_Server_PaintBlock(AllConstruct C, Vector3 localPosition, int colorIndex)
        {
            return mBuild.Instance.Server_PaintBlock(C, localPosition, colorIndex);
        }

        [RPC]
        public void Server_ReplaceBlock(NetworkViewID CNVID, Vector3 LP, Quaternion LR, int i1, int i2, int i3, int i4, int colorIndex)
        {
            AllConstruct allConstruct = NetworkViewConverter.NVID2C(CNVID);
            if (allConstruct != null)
            {
                unnetworked_Server_ReplaceBlock(allConstruct, LP, LR, Conversions.IntsToGuid(i1, i2, i3, i4), colorIndex);
            }
        }

        /// <summary>
        /// Replacement also passes the team and the construct's gunner reward to mBuild.
        /// </summary>
        public bool unnetworked_Server_ReplaceBlock(AllConstruct C, Vector3 LP, Quaternion LR, Guid itemGuid, int colorIndex)
        {
            return mBuild.Instance.Server_ReplaceBlock(C, LP, LR, itemGuid, colorIndex, team, C.GetGunnerReward());
        }
    }
}
