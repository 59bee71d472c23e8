/*
 * Implements IResourceZone without a scene object by wrapping a MapResourceZone. The quantity
 * constructor builds a new zone already full, leaves GlobalPosition null and does not register it,
 * so SafePosition reports the origin. The zone constructor adopts an existing zone's radius,
 * registers with StaticResourceZoneHelper and places the zone in the main frame.
 */
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.Resources
{
    public class FakeResourceZone : IResourceZone
    {
        public float Radius { get; set; } = 100f;

        /// <summary>
        /// Quantity and Maximum are set equal, so the zone starts full.
        /// </summary>
        public FakeResourceZone(float quantity)
        {
            MapResourceZone = new MapResourceZone();
            MapResourceZone.Material.Quantity = quantity;
            MapResourceZone.Material.Maximum = quantity;
        }

        public MapResourceZone MapResourceZone { get; set; }

        /// <summary>
        /// Radius is copied once, so later changes to zone.Radius are not reflected here.
        /// </summary>
        public FakeResourceZone(MapResourceZone zone)
        {
            MapResourceZone = zone;
            Radius = zone.Radius;

            StaticResourceZoneHelper.RegisterResourceZone(this);
            GlobalPosition = new PermanentGlobalPosition(PlanetList.MainFrame, MapResourceZone.GamePosition,
                Quaternion.identity);
        }

        public void DestroyNow()
        {
        }

        public IGlobalPosition GlobalPosition { get; }

        public Vector3 SafePosition
        {
            get
            {
                // Null only when the quantity constructor was used.
                if (GlobalPosition == null)
                    return Vector3.zero;

                return GlobalPosition.Position;
            }
        }

        public float RadiusSquared => Radius * Radius;

        /// <summary>
        /// Gathering is delegated to the wrapped zone, which also takes the gathered amount out of
        /// its stock.
        /// </summary>
        public float Gather(float gatheringFactor, float t)
        {
            return MapResourceZone.HowMuchResourceCanITake(gatheringFactor, t);
        }
    }
}
