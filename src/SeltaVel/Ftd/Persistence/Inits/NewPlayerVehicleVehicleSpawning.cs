/*
 * Builds a fresh construct, stamped with the player's author details, from an item definition
 * rather than a blueprint. The constructors find the definition by name or GUID, falling back to a
 * placeholder whose class name decides the construct type. GetConstruct loads the construct,
 * places it at the force and runs the staged initialisation, optionally spawning default blocks.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using System;
using UnityEngine;

namespace SeltaVel.Ftd.Persistence.Inits
{
    public class NewPlayerVehicleVehicleSpawning : AbstractConstructMaker
    {
        public bool MakeDefaultBlock { get; set; } = true;

        public string NewVehicleName { get; set; } = "New vehicle";

        private readonly ItemDefinition _item;



        /// <summary>
        /// An unknown name is logged and reused as both the class name and the component name; a
        /// found item that is not constructable throws.
        /// </summary>
        public NewPlayerVehicleVehicleSpawning(string constructName)
        {
            _item = Configured.i.Get<ModificationComponentContainerItem>().Find(constructName, out bool found);
            if (!found)
            {
                AdvLogger.LogWarning("Did not find item name " + constructName + ". Using it as a classname", LogOptions.LogToFileAndConsole);
                _item = new ItemDefinition();
                _item.Code.ClassName = constructName;
                _item.ComponentId.Name = constructName;

            }
            else if (_item.ItemType != enumItemType.constructable)
            {
                throw new Exception("Item is not of the correct type");
            }

        }
        /// <summary>
        /// An unknown GUID falls back to the Vehicle class name; a found item that is not
        /// constructable throws.
        /// </summary>
        public NewPlayerVehicleVehicleSpawning(Guid constructGuid)
        {
            _item = Configured.i.Get<ModificationComponentContainerItem>().Find(constructGuid, out bool found);
            if (!found)
            {
                AdvLogger.LogWarning($"Did not find item GUID {constructGuid}. Using Vehicle as a classname", LogOptions.LogToFileAndConsole);
                _item = new ItemDefinition();
                _item.Code.ClassName = "Vehicle";
                _item.ComponentId.Name = "Vehicle";

            }
            else if (_item.ItemType != enumItemType.constructable)
            {
                throw new Exception("Item is not of the correct type");
            }
        }

        /// <summary>
        /// No type check is made on an item passed in directly.
        /// </summary>
        public NewPlayerVehicleVehicleSpawning(ItemDefinition item)
        {
            _item = item;
        }

        /// <summary>
        /// Any class name other than Structure or Fortress gives vehicle, so a name-lookup
        /// placeholder such as "Boat" spawns as a vehicle.
        /// </summary>
        public override enumConstructableTypes GetConstructType()
        {
            switch (_item.Code.ClassName)
            {
                case "Vehicle":
                    return enumConstructableTypes.vehicle;
                case "Structure":
                    return enumConstructableTypes.structure;
                case "Fortress":
                    return enumConstructableTypes.fortress;
                default:
                    return enumConstructableTypes.vehicle;
            }
        }


        public override MainConstruct GetConstruct(Force force, bool forceIsNew)
        {
            var creatorDetails = ProfileManager.Instance.GetModule<MProgression_Ftd>().GetAuthorStamp();   //player is creating this vehicle hence use an Author Stamp
            var c = _item.LoadConstruct(force, Vector3.zero, Quaternion.identity, creatorDetails);


            var miscDataSerialisation = new MiscDataSerialisation();
            var configurationManagerComponentLinker = new ConfigurationManagerComponentLinker();
            // The construct is loaded at the origin, then given the force's game position and
            // rotation before initialisation; both stages share one serialisation object and one
            // linker.
            c.MainThreadPosition = force.GetGamePositionOfForce();
            c.MainThreadRotation = force.GetGameRotationOfForce();
            c.InitialiseStage1(miscDataSerialisation, configurationManagerComponentLinker);
            if (MakeDefaultBlock)
                c.InitialiseOptionalStage1p5SpawnDefaultBlocks();
            c.InitialiseStage2(miscDataSerialisation, configurationManagerComponentLinker);
            c.EverythingLinkedUp();
            return c;
        }

        /// <summary>
        /// Used only when AssignNameToForce is set; the default is "New vehicle".
        /// </summary>
        public override string GetNameForForce()
        {
            return NewVehicleName;
        }
    }
}
