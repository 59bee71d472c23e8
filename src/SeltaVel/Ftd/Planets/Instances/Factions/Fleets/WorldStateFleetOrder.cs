/*
 * Describes one fleet order as a target position, a rotation, an optional target fleet and a
 * reference type telling how these are interpreted. SpeedLimit starts at positive infinity, so an
 * order has no cap until one is set. DeepCopy copies all five properties.
 */
using System;
using Newtonsoft.Json;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.Factions.Fleets
{
	[Serializable]
  public class WorldStateFleetOrder
  {
    public Quaternion OrderRotation { get; set; }

    public Vector3d OrderPosition { get; set; }

    public FactionObjectId TargetFleetId { get; set; }

    public enumFleetIdealPositionReferenceType OrderReferenceType { get; set; }

    public float SpeedLimit { get; set; } = float.PositiveInfinity;

    public WorldStateFleetOrder DeepCopy() => new WorldStateFleetOrder()
    {
      OrderPosition = this.OrderPosition,
      OrderRotation = this.OrderRotation,
      TargetFleetId = this.TargetFleetId,
      OrderReferenceType = this.OrderReferenceType,
      SpeedLimit = this.SpeedLimit
    };
  }
}
