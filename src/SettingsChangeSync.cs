/*
 * Keeps shared game settings consistent between a server and its clients. Each public Change
 * method does nothing on a client; elsewhere it writes the new value into the common settings and,
 * on a server, queues an RPC that sends it out. The underscore-prefixed counterparts apply a
 * received value directly, with no role or equality checks. GetLobbyOrCurrentInstance chooses
 * which instance specification is edited, and custom code module state follows the same
 * server-to-client route as JSON text.
 */
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Lobby.NewLobby;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Networking;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.CustomCode;
public class SettingsChangeSync
{
  public static void ChangeAllowableBattlePoints(float val)
  {
    // Clients return here, so only a server or an offline session changes the value; offline it is
    // written but no RPC is queued.
    if (SeltaVel.Core.Net.IsClient)
      return;
    // An equal value skips both the write and the RPC, so repeating the current setting sends
    // nothing; the comparison is exact float equality.
    if (val != InstanceSpecification.i.Header.CommonSettings.AllowableBattlePoints)
    {
      // Unlike the other settings, this writes to InstanceSpecification.i directly, so it targets
      // the current instance even while the lobby menu is showing.
      InstanceSpecification.i.Header.CommonSettings.AllowableBattlePoints = val;
      // The queued request holds a delegate that captures val and calls ServerOutgoingRpcs with
      // whatever NetworkView it is later given.
      if (SeltaVel.Core.Net.IsServer)
        SeltaVel.Core.Networking.Coms.AddRpc(new SeltaVel.Core.Networking.RpcRequest((UnityEngine.NetworkView n) => ServerOutgoingRpcs.SetAllowableBattlePoints(n, val)));
    }
  }

  /// <summary>
  /// Receiving-side setter: it applies the value unconditionally, including on a client, and queues
  /// nothing.
  /// </summary>
  public static void _ChangeAllowableBattlePoints(float val)
  {
    InstanceSpecification.i.Header.CommonSettings.AllowableBattlePoints = val;
  }

  public static void ChangeDamageDifficulty(float val)
  {
    if (SeltaVel.Core.Net.IsClient)
      return;
    if (val != SettingsChangeSync.GetLobbyOrCurrentInstance.Header.CommonSettings.DifficultyDamageModifier)
    {
      SettingsChangeSync.GetLobbyOrCurrentInstance.Header.CommonSettings.DifficultyDamageModifier = val;
      if (SeltaVel.Core.Net.IsServer)
        SeltaVel.Core.Networking.Coms.AddRpc(new SeltaVel.Core.Networking.RpcRequest((UnityEngine.NetworkView n) => ServerOutgoingRpcs.SetDifficultyDamageModifier(n, val)));
    }
  }

  /// <summary>
  /// Writes through GetLobbyOrCurrentInstance, so a value received while the lobby menu is open
  /// lands on the lobby's instance.
  /// </summary>
  public static void _ChangeDamageDifficulty(float val)
  {
    SettingsChangeSync.GetLobbyOrCurrentInstance.Header.CommonSettings.DifficultyDamageModifier = val;
  }

  public static InstanceSpecification GetLobbyOrCurrentInstance
  {
    get
    {
      // The null-conditional chain yields null when there is no last lobby or it has no UI; the
      // next line treats null as false.
      bool? menuActive = SeltaVel.Ftd.Multiplayer.Lobby.NewLobby.TheLobby.LastLobby?.Ui?.MenuActive;
      bool lobbyMenuActive = menuActive.HasValue && menuActive.Value;
      // With the lobby menu showing, the multiplayer game details' instance is returned;
      // otherwise, including with no lobby, the current InstanceSpecification.i is.
      return lobbyMenuActive ? SeltaVel.FromTheDepths.Multiplayer.MultiplayerManager.Instance.GameDetails.Instance : InstanceSpecification.i;
    }
  }

  public static void ChangeEnemyBlockDestroyedResourceDrop(float val)
  {
    if (SeltaVel.Core.Net.IsClient)
      return;
    if (val != SettingsChangeSync.GetLobbyOrCurrentInstance.Header.CommonSettings.EnemyBlockDestroyedResourceDrop)
    {
      SettingsChangeSync.GetLobbyOrCurrentInstance.Header.CommonSettings.EnemyBlockDestroyedResourceDrop = val;
      if (SeltaVel.Core.Net.IsServer)
        SeltaVel.Core.Networking.Coms.AddRpc(new SeltaVel.Core.Networking.RpcRequest((UnityEngine.NetworkView n) => ServerOutgoingRpcs.SetEnemyBlockDestroyedResourceDrop(n, val)));
    }
  }

  public static void _ChangeEnemyBlockDestroyedResourceDrop(float val)
  {
    SettingsChangeSync.GetLobbyOrCurrentInstance.Header.CommonSettings.EnemyBlockDestroyedResourceDrop = val;
  }

  public static void ChangeFactionHqGrowthFactor(float val)
  {
    if (SeltaVel.Core.Net.IsClient)
      return;
    if (val != SettingsChangeSync.GetLobbyOrCurrentInstance.Header.CommonSettings.FactionHqGrowthFactor)
    {
      SettingsChangeSync.GetLobbyOrCurrentInstance.Header.CommonSettings.FactionHqGrowthFactor = val;
      if (SeltaVel.Core.Net.IsServer)
        SeltaVel.Core.Networking.Coms.AddRpc(new SeltaVel.Core.Networking.RpcRequest((UnityEngine.NetworkView n) => ServerOutgoingRpcs.SetFactionHqGrowthFactor(n, val)));
    }
  }

  public static void _ChangeFactionHqGrowthFactor(float val)
  {
    SettingsChangeSync.GetLobbyOrCurrentInstance.Header.CommonSettings.FactionHqGrowthFactor = val;
  }

  public static void ChangeEnemyDesignWeighting(float val)
  {
    if (SeltaVel.Core.Net.IsClient)
      return;
    if (val != SettingsChangeSync.GetLobbyOrCurrentInstance.Header.CommonSettings.DesignDifficultyWeighting)
    {
      SettingsChangeSync.GetLobbyOrCurrentInstance.Header.CommonSettings.DesignDifficultyWeighting = val;
      if (SeltaVel.Core.Net.IsServer)
        SeltaVel.Core.Networking.Coms.AddRpc(new SeltaVel.Core.Networking.RpcRequest((UnityEngine.NetworkView n) => ServerOutgoingRpcs.SetDesignDifficultyWeighting(n, val)));
    }
  }

  public static void _ChangeEnemyDesignWeighting(float val)
  {
    SettingsChangeSync.GetLobbyOrCurrentInstance.Header.CommonSettings.DesignDifficultyWeighting = val;
  }

  public static void SyncCustomCodeModuleState(IInstanceCustomCode custom)
  {
    // A null module or a client role sends nothing.
    if (SeltaVel.Core.Net.IsClient || custom == null)
      return;
    MiscDataSerialisation data = new MiscDataSerialisation();
    // PriorToSave fills the empty MiscDataSerialisation with the module's state before it is
    // serialised.
    custom.PriorToSave(data);
    // Serialises with TypeNameHandling.Auto, and ReferenceLoopHandling.Error makes a reference
    // loop in the data throw instead of being written.
    string json = SeltaVel.Core.JsonPlus.Helper.Write(data, Newtonsoft.Json.TypeNameHandling.Auto, Newtonsoft.Json.Formatting.Indented, Newtonsoft.Json.PreserveReferencesHandling.None, Newtonsoft.Json.DefaultValueHandling.Include, Newtonsoft.Json.ReferenceLoopHandling.Error);
    if (SeltaVel.Core.Net.IsServer)
      SeltaVel.Core.Networking.Coms.AddRpc(new SeltaVel.Core.Networking.RpcRequest((UnityEngine.NetworkView n) => ServerOutgoingRpcs.SyncCustomCode(n, json)));
  }

  public static void _SyncCustomCodeModuleState(string miscDataAsString)
  {
    // Deserialised with TypeNameHandling.None.
    MiscDataSerialisation dataToSyncWithClient = SeltaVel.Core.JsonPlus.Helper.ConvertJsonText<MiscDataSerialisation>(miscDataAsString, Newtonsoft.Json.TypeNameHandling.None);
    // Non-empty data with no custom code object only logs an error; the null-conditional call
    // below then makes the sync a no-op.
    if (!dataToSyncWithClient.IsEmpty && SettingsChangeSync.GetLobbyOrCurrentInstance.CustomCodeObject == null)
      SeltaVel.Core.Logger.AdvLogger.LogError("Custom code sync was not empty but no custom code object exists on client");
    SettingsChangeSync.GetLobbyOrCurrentInstance.CustomCodeObject?.SyncSettings(dataToSyncWithClient);
  }
}
