/*
 * Holds one fleet identifier that is set only through the constructor.
 */
using System;
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets
{
	[Serializable]
  public class TakeInfo
  {
    public FactionObjectId FleetId { get; set; }

    public TakeInfo( FactionObjectId fleetId ) => this.FleetId = fleetId;
  }
}
