/*
 * Stores a faction's player spawn points and its saved per-player positions. Saved positions are
 * matched on either of two identifiers, compared ignoring case. GetPlayerPosition prefers a saved
 * entry and otherwise falls back to the spawn points, which it resolves against the global
 * InstanceSpecification.i. DeepCopy copies both lists entry by entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Instances.SpawnPoints;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.Factions
{
	[Serializable]
  public class InstanceFactionPlayers
  {
    public List<InstanceSpawnPoint> SpawnPoints { get; set; }

    public List<WorldSpecificationFactionPlayerSpawnInfo> PersistentPlayerInfo { get; set; }

    [JsonIgnore]
    public int PlayerInfoCount => this.PersistentPlayerInfo.Count;

    [JsonIgnore]
    public int SpawnPointCount => this.SpawnPoints.Count;

    public InstanceFactionPlayers()
    {
      this.SpawnPoints = new List<InstanceSpawnPoint>();
      this.PersistentPlayerInfo = new List<WorldSpecificationFactionPlayerSpawnInfo>();
    }

    /// <summary>
    /// Overwrites the first stored entry whose Identifier1 or Identifier2 equals the new one's,
    /// ignoring case, and returns true; otherwise it appends and returns false. For example, stored
    /// ("AbC", "q") and new ("abc", "z") match on Identifier1, so the stored entry is replaced.
    /// </summary>
    public bool AddPlayerPosition(WorldSpecificationFactionPlayerSpawnInfo info)
    {
      for (int index = 0; index < this.PlayerInfoCount; ++index)
      {
        if (info.Identifier1.ToLowerInvariant() == this.PersistentPlayerInfo[index].Identifier1.ToLowerInvariant() || info.Identifier2.ToLowerInvariant() == this.PersistentPlayerInfo[index].Identifier2.ToLowerInvariant())
        {
          this.PersistentPlayerInfo[index] = info;
          return true;
        }
      }
      this.PersistentPlayerInfo.Add(info);
      return false;
    }

    public bool GetPlayerPosition(ref Vector3d Position, ref Quaternion Rotation, string Identifier1, string Identifier2)
    {
      for (int index = 0; index < this.PlayerInfoCount; ++index)
      {
        if (Identifier1.ToLowerInvariant() == this.PersistentPlayerInfo[index].Identifier1.ToLowerInvariant() || Identifier2.ToLowerInvariant() == this.PersistentPlayerInfo[index].Identifier2.ToLowerInvariant())
        {
          Position = this.PersistentPlayerInfo[index].Position;
          Rotation = Angles.RemoveRollAndPitch( this.PersistentPlayerInfo[index].Rotation );
          return true;
        }
      }
      // With no saved match, the ref arguments are written from the first spawn point where both
      // the universe position and the world rotation resolve. The method still returns false, so
      // true means only that a saved entry supplied the values.
      foreach (InstanceSpawnPoint spawnPoint in this.SpawnPoints)
      {
        if (spawnPoint.GetUniversePosition( InstanceSpecification.i, ref Position ) && spawnPoint.GetWorldRotation( ref Rotation ))
          return false;
      }
      return false;
    }

    public InstanceFactionPlayers DeepCopy()
    {
      InstanceFactionPlayers instanceFactionPlayers = new InstanceFactionPlayers();
      this.SpawnPoints.ForEach((Action<InstanceSpawnPoint>) (S => instanceFactionPlayers.SpawnPoints.Add( S.DeepCopy() )));
      this.PersistentPlayerInfo.ForEach((Action<WorldSpecificationFactionPlayerSpawnInfo>) (P => instanceFactionPlayers.PersistentPlayerInfo.Add( P.DeepCopy() )));
      return instanceFactionPlayers;
    }

    /// <summary>
    /// Replaces any Id the caller set with a new ObjectId(true) before adding, and returns the same
    /// object.
    /// </summary>
    public InstanceSpawnPoint AddSpawnPoint(InstanceSpawnPoint newSpawn)
    {
      newSpawn.Id = new ObjectId(true);
      this.SpawnPoints.Add(newSpawn);
      return newSpawn;
    }

    /// <summary>
    /// Returns the spawn point with the given Id. When there is none and forceAReturn is true, it
    /// falls back to the first spawn point, so it returns null only when nothing matches and either
    /// the flag is false or the list is empty.
    /// </summary>
    public InstanceSpawnPoint GetSpawnPoint(ObjectId id, bool forceAReturn = false)
    {
      InstanceSpawnPoint instanceSpawnPoint = this.SpawnPoints.FirstOrDefault(t =>  t.Id == id);
      if (forceAReturn && instanceSpawnPoint == null)
        instanceSpawnPoint = this.SpawnPoints.FirstOrDefault<InstanceSpawnPoint>();
      return instanceSpawnPoint;
    }

    public void ClearPlayerSavedPositions() => this.PersistentPlayerInfo.Clear();
  }
}
