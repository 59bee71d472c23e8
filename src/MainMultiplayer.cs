/*
 * Full multiplayer module contract that adds colour and scrap requests and two NetworkViewID
 * handoffs, each taking one ID and returning one.
 */
using SeltaVel.Modding;
using UnityEngine;

public interface MainMultiplayer : MainMultiplayerRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
	void RPCRequest_SetColor(Color color, int index);

	void RPCRequest_StartScrap(enumScrapType typeOfScrap);

	NetworkViewID ReadyToAssignChildNetworkViews(NetworkViewID NVID);

	NetworkViewID ProvideNetworkViewForNewBuild(NetworkViewID NVID);
}
