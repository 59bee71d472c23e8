/*
 * Serializable data for one resource zone: position, radius, material spec, replenishment factor
 * and whether it has been deactivated ("merged out"). The constructor builds MergedMaterial, a
 * ZoneResource over Material, and gathering, growth, attenuation and display text all go through
 * it. ResourceZoneSpecification copies and syncs these objects by Id and sets the per-run extras
 * on deactivated and active zones. Fields marked JsonIgnore are derived or recomputed at runtime
 * and are not saved.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances.Fow;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Tips;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.Instances.Resources
{
    [Serializable]
    public class MapResourceZone
    {
        public static ILocFile _locFile = Loc.GetFile("Planets_Instances_Resources_MapResourceZone");

        /// <summary>
        /// When true, RecalculateMergedZones cancels this zone's growth and replenishment and
        /// spreads 70% of them to the owning team's other zones.
        /// </summary>
        [JsonProperty]
        public bool ZoneIsMergedOutOfExistance { get; set; }

        public MapResourceZone()
        {
            // Field initialisers run before the constructor body, so Material already exists when
            // MergedMaterial wraps it.
            MergedMaterial = new ZoneResource(Material);
        }

        public ZoneSpec Material = new ZoneSpec {ReserveAmount = -1f};
        public LocalStringScraped Name { get; set; } = new LocalStringScraped("Uncharted resource");
        public LocalStringScraped Description { get; set; } = new LocalStringScraped("-");
        public float Radius { get; set; } = 75f;
        public float ReplenishmentFactor { get; set; } = 1f;

        /// <summary>
        /// Not saved, because RecalculateMergedZones rebuilds it. It goes negative on a deactivated
        /// zone and positive on a zone that receives a share.
        /// </summary>
        [JsonIgnore]
        public float ExtraReplenishmentFactor { get; set; } = 0f;

        /// <summary>
        /// Each new object gets a fresh id. DeepCopy copies the id on purpose so that the copy
        /// matches its source in id comparisons.
        /// </summary>
        public ObjectId Id { get; set; } = new ObjectId(true);
        public Vector3d WorldPosition { get; set; }

        [JsonIgnore]
        public ZoneResource MergedMaterial { get; }

        /// <summary>
        /// A deactivated zone with factor 2 gets an extra of -2, so its total is 0.
        /// </summary>
        [JsonIgnore]
        public float TotalReplenishmentFactor => ReplenishmentFactor + ExtraReplenishmentFactor;

        /// <summary>
        /// Computed on every read from WorldPosition, so it follows any change to it.
        /// </summary>
        [JsonIgnore]
        public Vector3 GamePosition => PlanetList.MainFrame.UniversalPositionToFramePosition(WorldPosition);

        [JsonIgnore]
        public BoardCoord BoardCoordinates => StaticCoordTransforms.UniversePositionToBoardCoord(WorldPosition);

        /// <summary>
        /// Null when the position maps to no board section, and callers check for this.
        /// </summary>
        [CanBeNull]
        [JsonIgnore]
        public MapBoardSection BoardSection => StaticCoordTransforms.UniversePositionToBoardCoord(WorldPosition).BoardSection;

        /// <summary>
        /// Places the zone 50 units above the terrain, with negative altitudes treated as 0. An
        /// altitude of 30 gives y = 80, and an altitude of -200 gives y = 50. Only y is changed.
        /// </summary>
        public void SetViaUniversePosition(Vector3d universePosition)
        {
            universePosition.y = Mathf.Max(0f,
                                     StaticTerrainAltitude.AltitudeForUniversalPosition(universePosition)) + 50f;
            WorldPosition = universePosition;
        }

        /// <summary>
        /// In a capped campaign, a positive replenishment factor always shows the zone. Otherwise a
        /// zone with no quantity and no growth is hidden, and any other zone is shown if it has
        /// reserve left or a positive quantity.
        /// </summary>
        public bool WorthDisplaying()
        {
            if (InstanceSpecification.i.Header.IsCappedCampaign && ReplenishmentFactor > 0f)
                return true;
            if (Material.Quantity == 0f && Material.Growth == 0f)
                return false;
            return MergedMaterial.ReserveRemaining > 0.0 || Material.Quantity > 0f;
        }

        /// <summary>
        /// Works out the amount allowed for this rate factor and step, then returns what Take gives
        /// back after removing it from the merged resource.
        /// </summary>
        public float HowMuchResourceCanITake(float rateFactor, float t)
        {
            return MergedMaterial.Take(MergedMaterial.MyGatherQuantity(rateFactor, t));
        }

        public void ApplyGrowth(ITimeStep t)
        {
            MergedMaterial.ApplyGrowth(t);
        }

        public float GetDistanceFromHere(BoardCoord v)
        {
            return BoardCoord.Distance(BoardCoordinates, v);
        }

        /// <summary>
        /// Name and Description are copied into new objects, and the Material values are copied one
        /// by one into the copy's own ZoneSpec. ExtraReplenishmentFactor and the cached fog tile
        /// are not copied.
        /// </summary>
        public MapResourceZone DeepCopy()
        {
            MapResourceZone mapResourceZone = new MapResourceZone
                                                  {
                                                      WorldPosition =
                                                          WorldPosition,
                                                      Name = new LocalStringScraped(Name),
                                                      Description = new LocalStringScraped(Description),
                                                      Radius = Radius,
                                                      Id = Id,
                                                      ReplenishmentFactor = ReplenishmentFactor,
                                                      ZoneIsMergedOutOfExistance =
                                                          ZoneIsMergedOutOfExistance
                                                  };
            mapResourceZone.Material.LifetimeAmountGrown = Material.LifetimeAmountGrown;
            mapResourceZone.Material.Growth = Material.Growth;
            mapResourceZone.Material.Maximum = Material.Maximum;
            mapResourceZone.Material.ReserveAmount = Material.ReserveAmount;
            mapResourceZone.Material.Quantity = Material.Quantity;
            return mapResourceZone;
        }

        /// <summary>
        /// Takes only the design values from spec. Quantity, LifetimeAmountGrown, Name,
        /// Description, Id and the merge flag keep their current values, so the zone's current
        /// state is kept when the definition changes.
        /// </summary>
        public void AdjustToSpec(MapResourceZone spec)
        {
            Material.Growth = spec.Material.Growth;
            Material.Maximum = spec.Material.Maximum;
            Material.ReserveAmount = spec.Material.ReserveAmount;
            ReplenishmentFactor = spec.ReplenishmentFactor;
            Radius = spec.Radius;
            WorldPosition = spec.WorldPosition;
        }

        public ToolTip GetToolTip()
        {
            string text = "";

            if (ZoneIsMergedOutOfExistance)
            {
                if (InstanceSpecification.i.Header.IsCappedCampaign)
                {
                    // The zone's share of the world replenishment: a factor of 2 against a world
                    // value of 8 shows as 25%.
                    float replenishmentFactor = ReplenishmentFactor /
                                                InstanceSpecification.i.MaterialReplenishment
                                                  .CalculateReplenishment(InstanceSpecification.i);
                    text = _locFile.Format("String_ThisZoneIsIntentionallyDeactivatedReplenishment",
                        "This zone is intentionally deactivated. 70% of it's growth of {0} and replenishment ({1}%) are spread to other zones in your empire.",
                        Material.Growth, Rounding.R1(replenishmentFactor * 100f));
                }
                else
                {
                    text = _locFile.Format("String_ThisZoneIsIntentionallyDeactivated",
                        "This zone is intentionally deactivated. 70% of it's growth of {0} is spread to other zones in your empire.",
                        Material.Growth);
                }
            }
            else
            {
                // The lines are: bold name and description, then the material description coloured
                // for the material type, then the replenishment line. Outside capped campaigns
                // that last line is empty.
                text = string.Format("<b>{0}:</b> {1}\n{2}\n{3}", Name, Description,
                    Strings.ColorThisString(
                        _locFile.Format("String_Material", "Material: {0}",
                            MergedMaterial.GetStringDescription()), ResourceParameters.GetColor(enumResourceType.material)),
                    DescribeReplenishment());
            }

            return new ToolTip(text, 200f)
                       {TipWidth = new ScaledSizing(360f, Dimension.Width)};
        }

        /// <summary>
        /// Uses the total including extras, so a zone that receives a share shows its raised
        /// percentage. Returns an empty string outside capped campaigns.
        /// </summary>
        public string DescribeReplenishment()
        {
            if (InstanceSpecification.i.Header.IsCappedCampaign)
            {
                if (MergedMaterial.IsInfinite)
                    return _locFile.Get("Return_InfiniteReserveZone", "Is an infinite reserve zone so benefits from no replenishment", true);
                float replenishmentFactor = TotalReplenishmentFactor /
                                            InstanceSpecification.i.MaterialReplenishment.CalculateReplenishment(
                                                InstanceSpecification.i);
                return _locFile.Format("Return_WorldsMaterialReplenishment",
                    "Benefits from {0}% of the world's material replenishment", Rounding.R1(replenishmentFactor * 100f));
            }

            return "";
        }

        [JsonIgnore]
        public FoWTileInfo FowTile
        {
            get
            {
                // Looked up once from the fog-of-war manager and cached. The setter can replace or
                // clear the cache.
                return _fowTile ??
                       (_fowTile = FoWManager.Instance.GetTileFromWorldPosition(MapToWorld
                           .UniversalPositionToLocalOnMap(WorldPosition)));
            }
            set { _fowTile = value; }
        }

        /// <summary>
        /// Counts as visible when no fog tile is found.
        /// </summary>
        [JsonIgnore]
        public bool Visible => FowTile?.IsVisible ?? true;

        /// <summary>
        /// Kept out of both binary and JSON serialisation, so a loaded zone looks its tile up
        /// again.
        /// </summary>
        [NonSerialized] [JsonIgnore] FoWTileInfo _fowTile;

        public void AttenuateDeactivated(ITimeStep timeStep)
        {
            MergedMaterial.AttenuateDeactivated(timeStep);
        }
    }
}
