/*
 * Gives the construct ammo and fuel storage systems, both drawing on its force's material through
 * different conversion ratios and accessibility constants. A once-per-second callback grows both
 * capacities by the elapsed time. For constructs on the local player's team, it also posts an info
 * message for each resource whose capacity fraction is low. The callback is registered when the
 * storage systems are created and unregistered in PreClean.
 */
using SeltaVel.Common.Modules;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Special.InfoStore;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Storage
{
    [ConstructModule(typeof(IStorage), typeof(IStorageRestricted))]
    public class MainConstructStorage : MainConstructModule, IStorage, IStorageRestricted, IRestrictedModuleInterface,
        IFullModuleInterface
    {
        public MainConstructStorage(MainConstruct construct) : base(construct)
        {
        }

        public IStorageSystem Ammo { get; private set; }

        public IStorageSystem Fuel { get; private set; }

        public override void LinkUpExternallyPriorToBlocksInitialising()
        {
            // The second argument is the inverse ratio, so a MaterialToAmmoRatio of 4 passes 0.25.
            Ammo = new StorageSystem(_construct.GetForce().Material, 1f / GameConstants.MaterialToAmmoRatio,
                GameConstants.MaterialAsAmmoAccessibilityPerUnit, 1f, "ammo");
            Fuel = new StorageSystem(_construct.GetForce().Material, 1f / GameConstants.MaterialToFuelRatio,
                GameConstants.MaterialAsFuelAccessibilityPerUnit, 1f, "fuel");
            _construct.Scheduler.RegisterFor1PerSecond(AddCapacity);
        }

        private void AddCapacity(ITimeStep obj)
        {
            Ammo.Cap.GrowCapacity(obj.DeltaTime);
            Fuel.Cap.GrowCapacity(obj.DeltaTime);
            // Constructs on other teams still grow capacity but post no messages.
            if (_construct.Team != GAME_STATE.MyTeam)
            {
                return;
            }

            // Each construct has its own fixed message id per resource, so the repeated message
            // every second reuses the same id. For UniqueId 7 the ids are 134498 for ammo and
            // 13377 for fuel.
            int ammoMessageId = _construct.UniqueId * 19214;
            float capacityFraction = Ammo.Cap.CapacityFraction;
            // A fraction of 0.05 or less counts as exhausted, and up to 0.3 counts as low. For
            // example, 0.04 is exhausted, 0.2 is low, and 0.5 posts nothing.
            if (capacityFraction <= 0.05)
            {
                InfoStore.Add(ammoMessageId, _locFile.Get("Info_ExhaustedAddMoreAmmoBarrels",
                    "{0}'s ammunition access has been exhausted. <color=red>Add more ammo barrels!</color>", true), _construct.GetName());
            }
            else if (capacityFraction <= 0.3)
            {
                // The percentage shown is the rounded fraction times 100.
                float ammoPercent = Rounding.R1(capacityFraction) * 100f;
                InfoStore.Add(ammoMessageId, _locFile.Format("Info_LowAddMoreAmmoBarrels", "{0}'s ammunition access is running low ({1}%). Add more ammo barrels!", new object[]
                {
                    _construct.GetName(),
                    ammoPercent
                }));
            }

            int fuelMessageId = _construct.UniqueId * 1911;
            float fuelCapacityFraction = Fuel.Cap.CapacityFraction;
            if (fuelCapacityFraction <= 0.05)
            {
                InfoStore.Add(fuelMessageId, _locFile.Get("Info_ExhaustedAddMoreFuelTanks",
                    "{0}'s fuel access has been exhausted. <color=red>Add more fuel tanks!</color>", true), _construct.GetName());
                return;
            }

            // Fuel is checked separately from ammo, so both messages can be posted in the same
            // second.
            if (fuelCapacityFraction <= 0.3)
            {
                float fuelPercent = Rounding.R1(fuelCapacityFraction) * 100f;
                InfoStore.Add(fuelMessageId, _locFile.Format("Info_LowAddMoreFuelTanks", "{0}'s fuel access is running low ({1}%). Add more fuel tanks!", new object[]
                {
                    _construct.GetName(),
                    fuelPercent
                }));
            }
        }

        protected override void CleanUp(CleanUpPhase phase)
        {
            if (phase == CleanUpPhase.PreClean)
            {
                _construct.Scheduler.UnregisterFor1PerSecond(AddCapacity);
            }
        }

        /// <summary>
        /// Static, so every instance uses one localisation file for its messages.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Modules_Main_Storage_MainConstructStorage");
    }
}
