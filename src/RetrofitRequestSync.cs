/*
 * Sends a retrofit request to the right place. When offline, the retrofit is done at once. As
 * client or server, the blueprint is sent through BlueprintTransfer and a spawn request is filed
 * carrying the transfer id and the force id.
 */
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Ftd.Multiplayer.Requests;
using SeltaVel.Ftd.Multiplayer.Transfers;
using UnityEngine;

public static class RetrofitRequestSync
{
  public static void RequestARetrofit(Force f, Blueprint BP)
  {
    // Offline retrofits run locally with an empty NetworkViewID.
    if (Net.IsDisconnected)
      RetrofitRequestSync.DoRetrofit(f, BP, new NetworkViewID());
    else if (f.IsInPlay)
    {
      if (Net.IsClient)
      {
        int id = BlueprintTransfer.Instance.SendBlueprint(BP, Network.player, TransferUsage.Retrofit);
        SpawnRequestManager.Instance.NewSpawnRequest(SpawnRequest.CreateRetrofitRequest(id, f.Id));
      }
      else if (Net.IsServer)
      {
        int id = BlueprintTransfer.Instance.SendBlueprint(BP, Network.player, TransferUsage.Retrofit);
        SpawnRequestManager.Instance.NewSpawnRequest(SpawnRequest.CreateRetrofitRequest(id, f.Id));
      }
    }
    else if (Net.IsClient)
    {
      int id = BlueprintTransfer.Instance.SendBlueprint(BP, Network.player, TransferUsage.Retrofit);
      SpawnRequestManager.Instance.NewSpawnRequest(SpawnRequest.CreateRetrofitRequest(id, f.Id));
    }
    else
    {
      // When connected but neither client nor server, nothing happens.
      if (!Net.IsServer)
        return;
      int id = BlueprintTransfer.Instance.SendBlueprint(BP, Network.player, TransferUsage.Retrofit);
      SpawnRequestManager.Instance.NewSpawnRequest(SpawnRequest.CreateRetrofitRequest(id, f.Id));
    }
  }

  /// <summary>
  /// Forces in play are rebuilt from their existing construct; all others are rebuilt from the
  /// blueprint alone.
  /// </summary>
  public static void DoRetrofit(Force f, Blueprint BP, NetworkViewID nvid)
  {
    if (f.IsInPlay)
      RetrofitConstruct.Retrofit(f.C, BP, nvid);
    else
      RetrofitForce.RetrofitThisForce(f, BP);
  }
}
