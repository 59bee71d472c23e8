/*
 * Provides terrain probes that measure land against a sea level fixed at construction.
 * AiPositioner runs target selection, baseline scoring and position selection, in that order, over
 * one PositioningData. AiPositionerManager drives a positioner for each non-player team on every
 * Run and keeps one positioner and one data object per team id between calls. Each pass calls
 * MarkAllAsNotUpdated, refreshes our units and the units of teams we attack, calls
 * RemoveAnyObjectsWeDidNotUpdate, runs the positioner, then moves every unit with a nonzero
 * LastShift if the game accepts the new position.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Threading;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Terrain;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Planets.Map;
using UnityEngine;
using Random = System.Random;

namespace SeltaVel.Ftd.Game.BattleOrchestration.AiPositioning
{
    /// <summary>
    /// Subclasses supply only the raw land altitude. The three public queries all derive from it
    /// relative to the stored sea level.
    /// </summary>
    public abstract class AbstractAltitudeProbe : IAltitudeProbe
    {
        /// <summary>
        /// Set once in the constructor, so every query on this probe uses the same sea level.
        /// </summary>
        private readonly float _seaLevel;
        protected abstract float LandAltitude(Core.Types.Vector3d universalPosition);
        public float AltitudeOfSurface(Core.Types.Vector3d universalPosition)
        {
            // The surface is never below sea level. With sea 0 and land at -30 this gives 0, the
            // water surface; with land at 12 it gives 12.
            return Mathf.Max(_seaLevel, LandAltitude(universalPosition));
        }

        public float DepthOfOcean(Core.Types.Vector3d universalPosition)
        {
            // Positive over water and negative over dry land. With sea 0 and land at -30 this
            // gives 30.
            return _seaLevel - LandAltitude(universalPosition);
        }

        public float HeightOfLandAboveWater(Core.Types.Vector3d universalPosition)
        {
            // Always the exact negation of DepthOfOcean for the same position.
            return LandAltitude(universalPosition) - _seaLevel;
        }

        protected AbstractAltitudeProbe(float seaLevel)
        {
            _seaLevel = seaLevel;
        }
    }

    public class FtdAltitudeProbe : AbstractAltitudeProbe
    {
        protected override float LandAltitude(Core.Types.Vector3d universalPosition)
        {
            // Reads altitude from the static terrain lookup for the universal position.
            return StaticTerrainAltitude.AltitudeForUniversalPosition(universalPosition);
        }

        /// <summary>
        /// Takes the current planet's water level when a planet instance exists, and 0 otherwise.
        /// It is read only here, so a probe built earlier keeps the old level.
        /// </summary>
        public FtdAltitudeProbe() : base(Planets.Planet.i?.World.Physics.WaterLevel ?? 0)
        {
        }
    }

    public class TestAltitudeProbe : AbstractAltitudeProbe
    {
        /// <summary>
        /// With sea level 0 and the default land altitude of 0, surface altitude, depth and height
        /// above water are all 0 everywhere.
        /// </summary>
        public TestAltitudeProbe() : base(0)
        {
            GetLandAltitude = v => 0;
        }

        /// <summary>
        /// Public and replaceable, so tests can shape the terrain. If it is set to null, invoking
        /// it throws.
        /// </summary>
        public System.Func<Core.Types.Vector3d, float> GetLandAltitude;

        protected override float LandAltitude(Core.Types.Vector3d universalPosition)
        {
            return GetLandAltitude(universalPosition);
        }
    }

    /// <summary>
    /// Coordinates the decision making for various forces.
    /// </summary>
    public class AiPositioner : IAiPositioner
    {
        /// <summary>
        /// These collaborators are injected once and reused on every Run. Any state they hold
        /// carries over between passes.
        /// </summary>
        private readonly ITargetSelector _targetSelector;
        private readonly IPositionSelector _positionSelector;
        private readonly IPositionScorer _scorer;
        private readonly IAltitudeProbe _altitudeProbe;

        public AiPositioner(ITargetSelector targetSelector, IPositionSelector positionSelector, IPositionScorer scorer, IAltitudeProbe altitudeProbe)
        {
            _targetSelector = targetSelector;
            _positionSelector = positionSelector;
            _scorer = scorer;
            _altitudeProbe = altitudeProbe;
        }

        /// <summary>
        /// Runs the positioner. 
        /// </summary>
        public Activity Run(PositioningData data)
        {
            //Identify potential targets
            _targetSelector.Run(data);

            //Score the current position of each unit
            _scorer.SetBaseline(data, _altitudeProbe);
            
            //Look at all possible positions, score how beneficial they are.
            return _positionSelector.Run(data, _scorer, _altitudeProbe);
        }
    }

    /// <summary>
    /// Holds per-team positioning state across calls. Reset discards it.
    /// </summary>
    public class AiPositionerManager : IAiPositionerManager
    {
        /// <summary>
        /// Filled lazily by GetObject, keyed by team id, and emptied only by Reset.
        /// </summary>
        private readonly Dictionary<ObjectId, AiPositioner> _objectDictionary =
            new Dictionary<ObjectId, AiPositioner>();

        /// <summary>
        /// This per-team data persists between passes, so fields set only when a unit or target is
        /// created keep their first values. These include Dimension, Velocity and the randomised
        /// desired distance.
        /// </summary>
        private readonly Dictionary<ObjectId, PositioningData> _dataDictionary =
            new Dictionary<ObjectId, PositioningData>();

        /// <summary>
        /// Runs the handling
        /// </summary>
        public void Run(List<BattleForce> teams)
        {
            foreach (var team in teams)
            {
                // Player teams are never positioned by this manager.
                if (team.IsAPlayerTeam)
                    continue;
                // The full list is passed so DoTeam can look for enemies among all teams.
                DoTeam(team, teams);
            }
        }

        private void DoTeam(BattleForce team, List<BattleForce> allTeams)
        {
            var position = GetObject(team.Team);
            var data = GetData(team.Team);
            // Order matters here. Refreshed objects are added after this call and stale ones
            // removed only after the enemy loop. Removing earlier would drop every target not yet
            // refreshed.
            data.MarkAllAsNotUpdated();
            AddOurUnits(data, team);

            foreach (var otherTeam in allTeams)
            {
                // A team is never its own enemy.
                if (team == otherTeam)
                    continue;

                // Only teams that AttackLogic says this team attacks contribute targets.
                if (!GAME_STATE.AttackLogic(team.Team, otherTeam.Team))
                    continue;
                AddEnemyUnits(data, otherTeam);
            }

            // Runs after both our units and all enemy targets have been refreshed.
            data.RemoveAnyObjectsWeDidNotUpdate();

            // Calling Run on the positioner sets each unit's new position and LastShift that the
            // loop below reads.
            position.Run(data);

            foreach (var ourUnit in data.OurUnits)
            {
                // The int unit Id is wrapped back into an ObjectId to find the live force. The
                // lookup happens before the shift check, even for units that end up skipped.
                var force = ForceManager.Instance.GetForceByID(new ObjectId(ourUnit.Id));
                // A zero shift means the positioner did not move this unit, so the fleet waypoint
                // is left unchanged.
                if (ourUnit.LastShift == Core.Types.Vector3d.Zero)
                    continue;
                // Converts the universal position into main-frame game coordinates, as the
                // rationalising call needs.
                var newPosition = PlanetList.MainFrame.UniversalPositionToFramePosition(
                    ourUnit.UniversalPosition);
                // Because newPosition is passed by ref, the call may adjust it. The force is
                // moved, to the possibly adjusted position, only when the call returns true.
                if (StrategicAndTacticalActions.RationaliseNewForcePosition(force, ref newPosition))
                {
                    AIWaypointControl.Instance.SetForcePositionAndRotationInFleetViaGameWorldPositionAndRotation(
                        force, newPosition, ourUnit.UniversalRotation.ToSingle());
                }
            }
        }

        /// <summary>
        /// A counted loop is used because the force's index in OrderedForces feeds the first-wave
        /// check.
        /// </summary>
        private static void AddEnemyUnits(PositioningData data, BattleForce forceManager)
        {
            var forces = forceManager.OrderedForces;
            for (var index = 0; index < forces.Count; index++)
            {
                var battleForce = forces[index];
                // Entries that are not a Force are skipped.
                if (!(battleForce is Force force))
                    continue;

                if (force.Deleted)
                    continue;

                // Keyed by the int id. newTarget is true only the first time this id is seen in
                // this team's data.
                var t = data.GetOrMakeTarget(battleForce.Id.Id, out var newTarget);

                var rotation = force.GetGameRotationOfForce();

                // Position, rotation and the wave flag are refreshed on every pass.
                t.UniversalPosition = battleForce.GetUniversalPositionOfForce(false);
                t.UniversalRotation = new Core.Maths.Quaterniond(rotation);
                // The flag comes from IsInSameSpawnGroup called with 0 and this force's index in
                // OrderedForces.
                t.IsInFirstWave = forceManager.IsInSameSpawnGroup(0, index);

                // Size and speed are captured only when the target is created. Later changes to
                // them are not picked up.
                if (!newTarget)
                {
                    continue;
                }

                // Uses the length of the size vector. For example, a size of (30, 40, 0) gives 50.
                t.Dimension = force.GetSize().magnitude;
                t.Velocity = force.GetSpeedSettingSpeed();
            }
        }

        /// <summary>
        /// Refreshes this team's own forces as units. Forces without a faction design get no unit
        /// entry.
        /// </summary>
        private void AddOurUnits(PositioningData data, BattleForce forceManager)
        {
            var ourForces = forceManager.OrderedForces;

            foreach (var battleForce in ourForces)
            {
                if (!(battleForce is Force force))
                    continue;

                if (force.Deleted)
                    continue;

                var design = force.Data.GetFactionDesign();

                // Without a design there is no engagement range or spawn offset, so the force is
                // skipped before any unit is made.
                if (design == null)
                {
                    continue;
                }

                var unit = data.GetOrMakeUnit(battleForce.Id.Id, out var newUnit);

                var rotation = force.GetGameRotationOfForce();
                unit.UniversalPosition = battleForce.GetUniversalPositionOfForce(false);
                unit.UniversalRotation = new Core.Maths.Quaterniond(rotation);
                // The tether point is the fleet's position, updated every pass so units stay bound
                // to a moving fleet.
                unit.UniversalTeatherLocation = force.Fleet.UniversalPosition;
                // Structures and fortresses are flagged static.
                unit.IsStatic = force.GetConstructableType() == enumConstructableTypes.structure ||
                                force.GetConstructableType() == enumConstructableTypes.fortress;
                if (!newUnit)
                {
                    continue;
                }

                unit.Dimension = force.GetSize().magnitude;
                unit.Velocity = force.GetSpeedSettingSpeed();
                // The design range is scaled by a random factor with bounds 0.99 and 1, drawn once
                // per unit. For example, a range of 1000 gives a value from about 990 to 1000.
                unit.DesiredDistanceFromTarget = design.DesiredEngagementRange *
                                                 Core.Help.Aux.Rnd.NextDouble(0.99f, 1d);
                unit.MaxDistanceFromTeather = CampaignConstants.MaxDistanceFromFleetInBattleSetup;
                unit.TravelRestrictions = force.TravelRestrictions;

                // The ideal height is the y component of one random spawn-point offset, chosen
                // once when the unit is created.
                var offset = design.GetRandomSpawnPointOffset().y;
                unit.IdealHeightAboveSurface = offset;
            }
        }

        /// <summary>
        /// On first use for a team, builds a positioner with fresh selectors, scorer and an
        /// FtdAltitudeProbe. That probe fixes the team's sea level at that moment.
        /// </summary>
        private AiPositioner GetObject(ObjectId team)
        {
            if (!_objectDictionary.TryGetValue(team, out var o))
            {
                o = new AiPositioner(new TargetSelectorSimple(), new PositionSelector(), new PositionScorer(), new FtdAltitudeProbe());
                _objectDictionary.Add(team, o);
            }

            return o;
        }

        private PositioningData GetData(ObjectId team)
        {
            if (!_dataDictionary.TryGetValue(team, out var o))
            {
                o = new PositioningData();
                _dataDictionary.Add(team, o);
            }

            return o;
        }

        /// <summary>
        /// After Reset, the next Run rebuilds everything, so desired distances and ideal heights
        /// are drawn again.
        /// </summary>
        public void Reset()
        {
            _objectDictionary.Clear();
            _dataDictionary.Clear();
        }
    }
}
