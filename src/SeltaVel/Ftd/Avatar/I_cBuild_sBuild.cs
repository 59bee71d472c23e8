/*
 * Server_ build operations: placing blocks, sub-constructs and whole constructs, and removing,
 * painting and replacing blocks, plus ChargeResourceCost. Each Server_ operation has an
 * unnetworked_ counterpart that takes the objects directly. Where the networked form takes a
 * NetworkViewID and the ints i1 to i4, the unnetworked form takes an AllConstruct and a
 * System.Guid.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_cBuild_sBuild
	{
		void Server_PlaceBlockOnConstructable(NetworkViewID CNVID, int i1, int i2, int i3, int i4, Vector3 localPos, Quaternion localRot, int colorIndex);

		/// <summary>
		/// Returns a bool while the networked form returns void, so only direct callers see the
		/// outcome. isPlacedAsAPrefab defaults to false.
		/// </summary>
		bool unnetworked_Server_PlaceBlockOnConstructable(AllConstruct C, System.Guid itemNumber, Vector3 localPos, Quaternion localRot, int colorIndex, bool isPlacedAsAPrefab = false);

		/// <summary>
		/// info is the legacy Unity NetworkMessageInfo, which carries details of the message such
		/// as its sender.
		/// </summary>
		void Server_PlaceSubConstructableOnConstructable(NetworkViewID CNVID, int i1, int i2, int i3, int i4, Vector3 localPos, Quaternion localRot, NetworkMessageInfo info, int colorIndex);

		/// <summary>
		/// Unlike its networked counterpart, which takes localPos, this takes worldPos.
		/// buildOnNewSC defaults to true and playerOnNewSC to default(NetworkPlayer).
		/// </summary>
		void unnetworked_Server_PlaceSubConstructableOnConstructable(AllConstruct C, System.Guid itemGuid, Vector3 worldPos, Quaternion localRot, int colorIndex, bool buildOnNewSC = true, NetworkPlayer playerOnNewSC = default(NetworkPlayer));

		void Server_PlaceConstructable(int i1, int i2, int i3, int i4, Vector3 worldPos, Quaternion worldRot, NetworkMessageInfo info);

		void unnetworked_Server_PlaceConstructable(System.Guid itemGuid, Vector3 worldPos, Quaternion worldRot);

		void Server_RemoveBlock(NetworkViewID CNVID, Vector3 LP);

		bool unnetworked_Server_RemoveBlock(AllConstruct C, Vector3 LP);

		void Server_PaintBlock(NetworkViewID CNVID, Vector3 LP, int index);

		bool unnetworked_Server_PaintBlock(AllConstruct C, Vector3 LP, int index);

		void ChargeResourceCost(ResourcePacket CRC, Vector3 gameWorldPosition);

		void Server_ReplaceBlock(NetworkViewID CNVID, Vector3 LP, Quaternion LR, int i1, int i2, int i3, int i4, int colorIndex);

		bool unnetworked_Server_ReplaceBlock(AllConstruct C, Vector3 LP, Quaternion LR, System.Guid itemGuid, int colorIndex);
	}
}
