using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets
{
	/// <summary>
	/// Headquarters fleet state for a faction and its build list.
	/// </summary>
	[Serializable]
  public class WorldStateFactionHqFleet
  {
    public float Strength { get; set; }

    public float Growth { get; set; }

    public float FleetCreationStrength { get; set; }

    /// <summary>
    /// Default initialiser runs before the constructor; DeepCopy copies this flag from the source
    /// fleet.
    /// </summary>
    public bool IsPrimaryHq { get; set; } = true;

    public WorldStateFactionHqFleet()
    {
      this.Strength = 0.0f;
      this.Growth = 1f;
      this.FleetCreationStrength = 40f;
      this.ThingsToBuild = new List<ThingToBuild>();
    }

    /// <summary>
    /// Copies the numeric fields and IsPrimaryHq, and deep-copies each build entry.
    /// </summary>
    public WorldStateFactionHqFleet DeepCopy()
    {
      WorldStateFactionHqFleet toReturn = new WorldStateFactionHqFleet()
      {
        Strength = this.Strength,
        Growth = this.Growth,
        FleetCreationStrength = this.FleetCreationStrength,
        IsPrimaryHq = this.IsPrimaryHq
      };
      this.ThingsToBuild.ForEach((Action<ThingToBuild>) (t => toReturn.ThingsToBuild.Add( t.DeepCopy() )));
      return toReturn;
    }

    public List<ThingToBuild> ThingsToBuild { get; set; }
  }
}
