/*
 * Runs a sub-vehicle spawner block that marks where drones will appear and keeps its
 * DronePositioning linked to a drone force. BlockStart places an arrow marker on the construct and
 * copies the block's pose into Positioning, whose setting changes then move the marker. The marker
 * is shown only in build mode. A change of ForceId latches the chosen force to this spawner or
 * unlatches it. A fixed-update check unlatches when the force is deleted, on another team, or when
 * this vehicle is itself a drone.
 */
using System;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Creators;
using SeltaVel.Ftd.Constructs.Modules.All.Carrying;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Blocks.SubvehicleSpawning
{
    public class SubvehicleSpawner : Block
    {
        public static ILocFile _locFile = Loc.GetFile("Subvehicles_SubvehicleSpawner");

        private ICarriedObjectReference _pointer;

        /// <summary>
        /// The mothership and drone manager of the force that owns this block's main construct.
        /// </summary>
        public ForceMothershipAndDrone ManagerClass => MainConstruct.GetForce().MothershipAndDrone;

        public override void BlockStart()
        {
            base.BlockStart();
            if (!Constants.Get.IsUnitTesting)
            {
                // The arrow is built at the block's world pose and registered as a carried object
                // at the block's local pose. The returned reference is kept so the marker can
                // later be shown, hidden and moved.
                _pointer = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new CarriedObjectReference(this, new ArrowMaker(GameWorldPosition, GameWorldRotation)
                {
                    Color = ArrowColor.Blue,
                    ThicknessFactor = 5f
                }.MakeArrow(), LocalPosition, LocalRotation)
                {
                    Ruleset = CarriedObjectReferenceRules.HardBinaryInFleetMinimapFullDetail
                });
            }
            else
            {
                // Dirty short circuit to ensure this doesn't get hit.
                _pointer = GetConstructableOrSubConstructable().CarriedObjectsRestricted.AddObject(new DummyCarriedObjectReference(this, LocalPosition, LocalRotation)
                {
                    Ruleset = CarriedObjectReferenceRules.HardBinaryInFleetMinimapFullDetail
                });
            }
            // Positioning gets the block's pose before UpdatePointer is wired as its change
            // action, because spawn poses are computed from that pose.
            Positioning.LocalPosition = LocalPosition;
            Positioning.LocalRotation = LocalRotation;
            Positioning.SetChangeAction(UpdatePointer, true);
        }

        private void EnableMarker()
        {
            // In unit tests the marker is left untouched.
            if (!Constants.Get.IsUnitTesting)
                _pointer.SetActive(true);
        }

        private void DisableMarker()
        {
            if (!Constants.Get.IsUnitTesting)
                _pointer.SetActive(false);
        }

        private void UpdatePointer()
        {
            // Skipped before BlockStart creates the pointer and once the construct is missing or
            // destroyed. The marker's local position is SpawnDistance along forward, such as (0,
            // 0, 15) for the default 15. Its local rotation is built from elevation and azimuth
            // with no roll.
            if (_pointer != null && GetConstructableOrSubConstructable() != null && !GetConstructableOrSubConstructable().Destroyed)
            {
                _pointer.SetLocalPosition(Vector3.forward * Positioning.SpawnDistance);
                _pointer.SetLocalRotation(QuaternionExtensions.Euler(Positioning.SpawnElevation, Positioning.SpawnAzimuth, 0f));
            }
        }

        public override void FinalOptionalInitialisationStage()
        {
            base.FinalOptionalInitialisationStage();
            // The handler is added only when no change action is set yet, so an existing one is
            // not replaced.
            if (!Positioning.ForceId.ChangeActionAlreadySet)
            {
                Positioning.ForceId.SetChangeAction(OnForceIdChange);
            }
        }

        private void OnForceIdChange(int newForceId, int oldForceId, ChangeFunctionCallType changeType)
        {
            AdvLogger.LogInfo($"ForceIdChanged from {oldForceId} to {newForceId}  with change type {changeType}", LogOptions._AlertDevInGame);
            // An id that resolves to a force latches that force's mothership latch to Positioning.
            // An id that resolves to no force unlatches the drone latch instead.
            var force = ForceManager.Instance.GetForceByID(new ObjectId(newForceId));

            if (force != null)
            {
                force.MothershipAndDrone.MothershipLatch.LatchToThis(Positioning);
            }
            else
            {
                Positioning.DroneLatch.Unlatch();
            }
        }

        private void FixedRemoveBounding(ITimeStep dt)
        {
            // If we have a target and something is wrong - remove.
            if (Positioning.Force != null)
            {
                // The three checks run in order, and any one of them ends the link through the
                // same unlatch.
                if (Positioning.Force.Deleted)
                {
                    Positioning.DroneLatch.Unlatch();
                }
                else if (Positioning.Force.FactionId != GetTeam())
                {
                    Positioning.DroneLatch.Unlatch();
                }
                else if (AmIASubvehicleAndNeedToDisable())
                {
                    Positioning.DroneLatch.Unlatch();
                }
            }
        }

        public override void StateChanged(IBlockStateChange change)
        {
            base.StateChanged(change);
            // One-time setup: build-mode events drive the marker, and the current mode sets its
            // first state. The fixed-update check starts, and Positioning is registered as a drone
            // port.
            if (change.FullyLoadedAndInitiated_OnlyCalledOnce)
            {
                GameEvents.OnEnterBuildMode.RegWithEvent(EnableMarker);
                GameEvents.OnExitBuildMode.RegWithEvent(DisableMarker);

                if (IsInBuildMode)
                    EnableMarker();
                else
                    DisableMarker();

                GetConstructable().SchedulerRestricted.RegisterForFixedUpdate(FixedRemoveBounding);

                ManagerClass.RegisterDronePort(Positioning);
            }

            // The type store is updated on every change, with AddRemove deciding from the change
            // whether to add or remove the block.
            MainConstruct.iBlockTypeStorage.SubvehicleSpawnerStore.AddRemove(change, this);

            if (change.Type == BlockStateChangeType.TakenOwnershipOfByConstruct)
            {
                // When a construct takes ownership of the block, the port is unregistered from the
                // current manager.
                ManagerClass.UnregisterDronePort(Positioning);
            }

            if (change.IsPermanentlyRemovedOrConstructDestroyed)
            {
                // Undoes the one-time registrations above, but only on permanent removal or
                // construct destruction.
                GetConstructable().SchedulerRestricted.UnregisterForFixedUpdate(FixedRemoveBounding);
                GameEvents.OnEnterBuildMode.UnregWithEvent(EnableMarker);
                GameEvents.OnExitBuildMode.UnregWithEvent(DisableMarker);
            }

            // Only removing the block from the design ends the drone link; the construct being
            // destroyed or taken out of play keeps it.
            if (change.Type == BlockStateChangeType.LostFromWorld || change.Type == BlockStateChangeType.LostFromDeadList)
            {
                Positioning.DroneLatch.Unlatch();
                ManagerClass.UnregisterDronePort(Positioning);
            }
        }

        public override void SetParameters1(Vector4 v)
        {
            // Vector x, y and z map to distance, azimuth and elevation; w is not read.
            Positioning.SpawnDistance.Us = v.x;
            Positioning.SpawnAzimuth.Us = v.y;
            Positioning.SpawnElevation.Us = v.z;
        }

        public bool AmIASubvehicleAndNeedToDisable()
        {
            // True when this construct's own force is a drone, which stops it from having drones
            // of its own.
            return ManagerClass.IsDrone;
        }

        protected override void AppendToolTip(ProTip tip)
        {
            base.AppendToolTip(tip);
            tip.SetSpecial(UniqueTipType.SpecialOne, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Sub-vehicle spawner"), _locFile.Get("SpecialDescription", "Allows your vehicle to spawn in sub vehicles when put into play")));
            tip.SetSpecial(UniqueTipType.SpecialMove, new ProTipSegment_TextAdjustableRight(500, _locFile.Get("Tip_PressQToConfigure", "Press <<Q>> to configure the sub-vehicle spawner and assign a fleet to this mothership")));
        }

        public override void Secondary(Transform T)
        {
            new SvsUi(this).ActivateGui();
        }

        public override BlockTechInfo GetTechInfo()
        {
            return base.GetTechInfo()
                       .AddStatement(_locFile.Get("TechInfo_SelectionOfDrones", "Allows the selection of drones that will spawn and de-spawn with you"))
                       .AddStatement(_locFile.Get("TechInfo_Drones", "Drones must be in your fleet, and must not be the flagship"))
                       .AddStatement(_locFile.Get("TechInfo_OneSubvehicleSpawner", "Drones can only be selected by one sub-vehicle spawner"))
                       .AddStatement(_locFile.Get("TechInfo_VehicleIs", "If your vehicle is a drone, then you cannot have drones of your own"))
                       .AddStatement(_locFile.Get("TechInfo_ArrowMarkerIs", "If the drone you select has an 'origin block' then the origin block will spawn exactly where your arrow marker is"))
                       .AddStatement(_locFile.Get("TechInfo_SvsIsPermanentlyRemoved", "The drone-mothership links persist until the SVS is permanently removed from the design"));
        }

        /// <summary>
        /// True only when ForceId resolves to a force that is not deleted.
        /// </summary>
        public bool HasTarget => Positioning.ForceId.Force != null && !Positioning.ForceId.Force.Deleted;

        /// <summary>
        /// Holds the spawn settings and the drone link, created with unique id 1.
        /// </summary>
        public DronePositioning Positioning { get; set; } = new DronePositioning(1);
    }
}
