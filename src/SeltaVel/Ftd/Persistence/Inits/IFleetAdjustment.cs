/*
 * Fleet placement strategies used while a force is spawned: create a fleet only when the force has
 * none, join a given fleet, or always create a fleet with a preset id. The strategies that create
 * a fleet add it to the battle when one is active.
 */
using SeltaVel.FromTheDepths.Game.Battle;

namespace SeltaVel.Ftd.Persistence.Inits
{
    public interface IFleetAdjustment
    {

        void Run(Force force, IBlueprintPositioning positioning);
    }

        
    public class MakeFleetIfNeeded : IFleetAdjustment
    {
        public void Run(Force force, IBlueprintPositioning positioning)
        {
            // A force that already has a fleet is left alone; otherwise the new fleet is made at
            // the spawn position and the force always becomes its flagship.
            if (force.Fleet == null)
            {
                Fleet fleet = FleetManager.Instance.CreateNewFleet(force.FactionId, positioning.UniversalPosition, positioning.Rotation, null);
                fleet.AddForce(force, enumFlagshipCreationChoice.always);
                if (BattleOrchestrator.Active) BattleOrchestratorSync.Instance.AddFleetToBattle(fleet);
            }
        }

    }

    public class PutInFleet : IFleetAdjustment
    {

        private readonly Fleet _fleet;
        private readonly enumFlagshipCreationChoice _flagshipChoice;


        public PutInFleet (Fleet fleet, enumFlagshipCreationChoice flagshipChoice)
        {
            _fleet = fleet;
            _flagshipChoice = flagshipChoice;
        }

        /// <summary>
        /// The membership check keeps a force that is already in this fleet from being added again.
        /// </summary>
        public void Run(Force force, IBlueprintPositioning positioning)
        {
            //positioning is unused here
            if (force.Fleet != _fleet)
                _fleet.AddForce(force, _flagshipChoice);

        }
    }

    /// <inheritdoc />
    /// <summary>
    /// Provides the fleet with an associated ID
    /// </summary>
    public class SetFleetId : IFleetAdjustment
    {
        private readonly Core.Id.FactionObjectId _fleetId;

        public SetFleetId(Core.Id.FactionObjectId fleetId)
        {
            _fleetId = fleetId;
        }

        /// <inheritdoc />
        public void Run(Force force, IBlueprintPositioning positioning)
        {
            // Unlike MakeFleetIfNeeded, this ignores any existing fleet and makes the force
            // flagship of the new one.
            Fleet fleet = FleetManager.Instance.CreateNewFleet(force.FactionId, positioning.UniversalPosition, positioning.Rotation, null);
            fleet.Id = _fleetId;
            fleet.ClientAndServerSetForceInFleetAndMakeFlagship(force);
            if (BattleOrchestrator.Active) BattleOrchestratorSync.Instance.AddFleetToBattle(fleet);
        }
    }
}
