/*
 * Spawns one construct and, recursively, its drones. A force adjuster picks or makes the force, a
 * fleet adjuster places it in a fleet, positioning moves the force, and the maker builds the
 * construct. The result is then registered with the construct manager, the battle, the target list
 * and the network view setter. Drones reuse this class with a force id and fleet derived from the
 * parent, and the force name is set last.
 */
using SeltaVel.PlayerProfiles;
using SeltaVel.FromTheDepths.Game.Battle;
using UnityEngine;

namespace SeltaVel.Ftd.Persistence.Inits
{
    public class BlueprintInitialisation
    {

        public IForceAdjustment ForceAdjuster = new MakeForce();

        public IFleetAdjustment FleetAdjuster = new MakeFleetIfNeeded();

        public INetworkViewSetting NetViewSetter = null;

        public MainConstruct Run(IBlueprintPositioning positioning, IConstructMaker maker, Core.Id.ObjectId team)
        {
            // A null adjuster falls back to the default; ForceIsNew from whichever adjuster ran
            // tells the maker whether to seed the force's state from the blueprint.
            var t = ForceAdjuster ?? new MakeForce();
            var force = t.Run(team, maker.GetConstructType());
            
            var u = FleetAdjuster ?? new MakeFleetIfNeeded();
            u.Run(force, positioning);

            positioning?.Run(force);

            var theCreatedConstruct = maker.GetConstruct(force, t.ForceIsNew);

            force.AssignConstructable(theCreatedConstruct);

            // Positioning runs twice: on the force before the construct exists, and on the
            // construct once it is assigned to the force.
            positioning?.Run(theCreatedConstruct);

            if (theCreatedConstruct.AllBasicsRestricted.GetNumberAliveBlocks() == 0)
                theCreatedConstruct.SetDead();

            StaticConstructablesManager.NewConstructableSpawned(theCreatedConstruct);

            if (BattleOrchestrator.Active)
            {
                BattleOrchestrator.Instance.BattleForceManager.AddForce(theCreatedConstruct.GetForce());
            }

            Objects.Instance.UniversalTargets.Add(theCreatedConstruct);

            NetViewSetter?.Run(theCreatedConstruct);

            theCreatedConstruct.BeforeDronesLoadedOutOfBlueprintFileAndIntoWorldAndEverythingInitialisedFully();

            // Each drone gets force id parent id + i + 1, so with parent force 40 the drones use
            // 41, 42 and so on; drones join the parent's fleet without ever becoming flagship.
            int droneCount = maker.DroneCount;
            if (droneCount != 0)
            {
                for (int i = 0; i < droneCount; ++i)
                {
                    maker.GetDrone(i, out var droneMaker, out var myLocalPos, out var myLocalQuaternion);
                    droneMaker.AssignNameToForce = true;
                    Quaternion mainThreadRot = theCreatedConstruct.MainThreadRotation;
                    var universalPosition = theCreatedConstruct.GlobalPosition.GetCoord().UniversalPosition;
                    // The drone's local offset is turned by the parent's main-thread rotation and
                    // added to the parent's universal position.
                    var getPosition = Core.Help.Transforms.LocalToGlobal(myLocalPos, universalPosition, mainThreadRot);
                    // Drone rotation is relative to the parent's rotation, the same rotation
                    // used for the drone's position.
                    var getRot = Core.Help.Transforms.LocalRotationToGlobalRotation(myLocalQuaternion, mainThreadRot);
                    var positioningDrone = new BlueprintPositioning(getPosition , getRot );
                    var t2 = new BlueprintInitialisation();
                    t2.ForceAdjuster = new SetForceId(new Core.Id.ObjectId(theCreatedConstruct.GetForceID().Id + i + 1));
                    t2.FleetAdjuster = new PutInFleet(theCreatedConstruct.GetFleet(), enumFlagshipCreationChoice.never);
                    var newCreatedConstruct = t2.Run(positioningDrone, droneMaker, team);
                    theCreatedConstruct.Drones.MyJustLoadedDrones.Add(newCreatedConstruct);
                }
                force.MothershipAndDrone.TheseDronesWereJustLoaded(theCreatedConstruct.Drones.MyJustLoadedDrones);
            }

            if (maker.AssignNameToForce)
            {
                force.ChangeNameAndFlowDown(maker.GetNameForForce());
            }

            return theCreatedConstruct;
        }

    }


}
