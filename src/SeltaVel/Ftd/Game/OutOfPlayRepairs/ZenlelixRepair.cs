/*
 * Turns repaired blocks into the counters and capacities kept on a ConstructableSpecialInfo. The
 * static constructor resolves each fixed block GUID to the runtime id that the component table
 * assigned to it, and stores one static field per block type. UpdateZenlelixWithRepairs then
 * compares a single repaired block id against those fields. On a match it adds to the right
 * counter, to material capacity, to energy capacity or to RTG volume. Callers such as
 * ForceRetrofitRepairer call it once per living block, so the totals grow by accumulation. Nothing
 * in this class ever subtracts from or resets them.
 */
using System;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.PlayerProfiles;
using SeltaVel.Core.ConstructSpecialInfo;

namespace SeltaVel.Ftd.Game.OutOfPlayRepairs
{
	public static class ZenlelixRepair
	{
		/// <summary>
		/// Runs once, before the first access to any static member of the class, so every id field
		/// is resolved before UpdateZenlelixWithRepairs reads it. The GUIDs are fixed keys; the
		/// runtime ids they map to come from the component table at run time.
		/// </summary>
		static ZenlelixRepair()
		{
			bool found;
			// The table is obtained through the same Configured.i.Get call that
			// ForceRetrofitRepairer uses to look up block volumes.
			ModificationComponentContainerItem modificationComponentContainerItem = Configured.i.Get<ModificationComponentContainerItem>();
			// The first ten lookups feed the integer counters in UpdateZenlelixWithRepairs; all
			// later ones feed the capacity and volume sums.
			ZenlelixRepair.HeartStoneRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("6a7c1ad1-21e5-4b2e-bf04-cc08d639313c"), out found);
			ZenlelixRepair.ResourceGathererRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("45886651-bb90-4ae9-9a8b-ad6658514f37"), out found);
			ZenlelixRepair.OilDrillRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("8fd543c2-5d64-415f-befb-acb627cc1be3"), out found);
			ZenlelixRepair.RepairOtherRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("0b59767f-dcf2-43f3-895b-d876afed0063"), out found);
			ZenlelixRepair.RepairOtherStaticRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("46fc87ec-0f7f-4c55-a5d3-721365c5f364"), out found);
			ZenlelixRepair.RepairBotRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("bf0db0d2-8582-41d2-bcfe-5299bec3d06b"), out found);
			ZenlelixRepair.StrategicAntennaRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("5ea1b039-9f46-45ac-b8d3-ba837f10f069"), out found);
			ZenlelixRepair.DishPieceRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("e961fe5b-cce0-4a1e-8742-936ab8088636"), out found);
			ZenlelixRepair.RespawningBeaconRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("3af29052-8fa5-4998-a0e0-b3ea188d8860"), out found);
			ZenlelixRepair.TeleportPadRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("4c352619-ef4f-4919-b64c-ef11d4435754"), out found);
			// Material-container ids, including mirrored and head variants; each adds its own
			// multiple of the per-volume storage constant.
			ZenlelixRepair.NaturalContainerSmall = modificationComponentContainerItem.FindTheRuntimeId(new Guid("8746f5b3-e2a6-4067-95bc-9da3900690f8"), out found);
			ZenlelixRepair.NaturalContainerLarge = modificationComponentContainerItem.FindTheRuntimeId(new Guid("a76daffa-ba3f-4c09-a947-5b694aca4448"), out found);
			ZenlelixRepair.NaturalContainerLargeMirror = modificationComponentContainerItem.FindTheRuntimeId(new Guid("2a488683-f25b-4ecb-aea6-9a1c96d1e372"), out found);
			ZenlelixRepair.MetalContainerSmall = modificationComponentContainerItem.FindTheRuntimeId(new Guid("b63b85fc-685e-454f-8f93-31db02b95a05"), out found);
			ZenlelixRepair.MetalContainerLarge = modificationComponentContainerItem.FindTheRuntimeId(new Guid("f6ab96bf-1d6b-499b-be62-21dd8962d37d"), out found);
			ZenlelixRepair.MetalContainerLargeMirror = modificationComponentContainerItem.FindTheRuntimeId(new Guid("ca9ca28a-3488-405f-8d74-8a609440ee95"), out found);
			ZenlelixRepair.OilContainerSmall = modificationComponentContainerItem.FindTheRuntimeId(new Guid("a7ac32e0-c6ad-4663-a543-c9d3a9f2d0ec"), out found);
			ZenlelixRepair.OilContainerLarge = modificationComponentContainerItem.FindTheRuntimeId(new Guid("071de01c-2838-485b-bbae-9b3acfdbcdd9"), out found);
			ZenlelixRepair.OilContainerLargeMirror = modificationComponentContainerItem.FindTheRuntimeId(new Guid("abb3675f-8a83-4f48-8bfb-3703a961c205"), out found);
			ZenlelixRepair.ScrapContainerSmall = modificationComponentContainerItem.FindTheRuntimeId(new Guid("52e52d0c-02d7-4965-a46e-93462e083659"), out found);
			ZenlelixRepair.ScrapContainerLarge = modificationComponentContainerItem.FindTheRuntimeId(new Guid("8cf1190e-6967-47cc-81c7-7258ec75d70e"), out found);
			ZenlelixRepair.ScrapContainerLargeMirror = modificationComponentContainerItem.FindTheRuntimeId(new Guid("adb6b43b-06df-4daa-b8e6-bfaae277d6dd"), out found);
			ZenlelixRepair.CrystalContainerSmall = modificationComponentContainerItem.FindTheRuntimeId(new Guid("f05191b9-468c-407b-9601-453a46fbaf1a"), out found);
			ZenlelixRepair.CrystalContainerLarge = modificationComponentContainerItem.FindTheRuntimeId(new Guid("cf1cffd2-27e9-45b7-9720-0025e890f99b"), out found);
			ZenlelixRepair.MiscContainerSmall = modificationComponentContainerItem.FindTheRuntimeId(new Guid("949d3fba-3b60-49ed-a83b-7180822d6bc0"), out found);
			ZenlelixRepair.MiscContainerLarge = modificationComponentContainerItem.FindTheRuntimeId(new Guid("d405df88-2c4d-4b33-a051-583defdf72d8"), out found);
			ZenlelixRepair.MiscContainerLargeMirror = modificationComponentContainerItem.FindTheRuntimeId(new Guid("0eda844f-466e-4855-8f35-bcede968cdf9"), out found);
			ZenlelixRepair.OilContainerLargeHead = modificationComponentContainerItem.FindTheRuntimeId(new Guid("4ac57cbd-c325-4d49-9e92-71ae3b6a65c6"), out found);
			ZenlelixRepair.OilContainerLargeHeadMirror = modificationComponentContainerItem.FindTheRuntimeId(new Guid("8951fabe-dbbf-4b32-82e2-e36da0b92fdb"), out found);
			// Coal and cargo blocks also add to MaterialCapacity, and the two coal ids use
			// non-integer multipliers.
			ZenlelixRepair.Coal = modificationComponentContainerItem.FindTheRuntimeId(new Guid("0c0d49f3-83c0-41db-85f1-e7c27390cbdb"), out found);
			ZenlelixRepair.CoalLarge = modificationComponentContainerItem.FindTheRuntimeId(new Guid("24013612-7711-4f1a-8e5a-d9c540aa4884"), out found);
			ZenlelixRepair.Cargo = modificationComponentContainerItem.FindTheRuntimeId(new Guid("438b4494-6746-4223-93a1-3a75b08bd5b6"), out found);
			// Fuel tanks and boxes: each full id here is paired with an empty id further down, and
			// both variants add the same capacity.
			ZenlelixRepair.FuelStorageTankRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("79015536-c137-4c87-a337-99dcf3deff81"), out found);
			ZenlelixRepair.FuelBoxRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("5d8870cd-d401-4b52-a3dc-641c02b3b31f"), out found);
			ZenlelixRepair.FuelBox2mRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("4f87eff7-616b-4663-8f11-cd7a7ddd3649"), out found);
			ZenlelixRepair.FuelBox4mRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("9413049d-a4f7-4c1c-8b8a-d2f1f4c18e53"), out found);
			ZenlelixRepair.FuelBox3mx3mRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("d661f0e7-7f81-4227-80dd-f93aed873630"), out found);
			ZenlelixRepair.FuelStorageTankEmptyRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("996cdf27-bebf-4999-9a2d-a54893ba70c6"), out found);
			ZenlelixRepair.FuelBoxEmptyRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("7383557f-abe2-4bcc-849f-89b6c0d02c78"), out found);
			ZenlelixRepair.FuelBox2mEmptyRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("d40c0a33-eb4f-4fa0-8550-0e7a680eb275"), out found);
			ZenlelixRepair.FuelBox4mEmptyRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("5154dcf9-57f8-48f2-9503-5db1f1dc9ea5"), out found);
			ZenlelixRepair.FuelBox3mx3mEmptyRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("d676e16b-cc4c-4887-944e-77e9d07c7d30"), out found);
			// Battery ids feed EnergyCapacity rather than MaterialCapacity.
			ZenlelixRepair.BatteryRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("8600329a-4b2b-44c7-8e66-634b0d81ce3d"), out found);
			ZenlelixRepair.BatteryMediumRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("ee47622e-4eb6-4fd0-81f7-97b33adde8d2"), out found);
			ZenlelixRepair.BatteryMediumMirrorRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("56450137-c20f-4793-972c-fb3fe56ae8d5"), out found);
			ZenlelixRepair.BatteryLargeRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("56c27d46-39b3-4ac1-b4f7-71c118d8dde9"), out found);
			ZenlelixRepair.BatteryBeamRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("38e9a85a-ac7d-4cb0-bd43-a5ae2099640c"), out found);
			// RTG ids feed RTGVolume with fixed amounts that depend on no constant.
			ZenlelixRepair.RtgSmall = modificationComponentContainerItem.FindTheRuntimeId(new Guid("063eb06e-57e0-43dd-b85e-90baed4f025c"), out found);
			ZenlelixRepair.RtgMedium = modificationComponentContainerItem.FindTheRuntimeId(new Guid("344a6bb2-dada-45f3-ba66-6fdbbb57f394"), out found);
			ZenlelixRepair.RtgLarge = modificationComponentContainerItem.FindTheRuntimeId(new Guid("e8d04f75-a134-452e-a04a-af5172d65040"), out found);
			// Ammo storage ids, full and empty; each full/empty pair adds the same multiple of the
			// storage constant.
			ZenlelixRepair.AmmoBarrelRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("31277649-04ec-45db-adfc-4a7d0a73686a"), out found);
			ZenlelixRepair.AmmoPartsRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("82b2446e-c12e-436a-8340-76d38372ead1"), out found);
			ZenlelixRepair.AmmoBarrelEmptyRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("da8f95fa-756d-4968-a217-7b8616fdb89c"), out found);
			ZenlelixRepair.AmmoPartsEmptyRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("382b9ebb-03a5-4384-abfa-d7c74f7a9f46"), out found);
			ZenlelixRepair.Ammo2mRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("e62413c3-e841-4eda-9e2a-ceaec75e8b64"), out found);
			ZenlelixRepair.Ammo2mEmptyRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("d84b0c14-0a96-41bf-a2e1-d7d2a68ed10d"), out found);
			ZenlelixRepair.Ammo2x2RuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("4dd5c902-6c7c-4e9a-a970-31fb67f44dd4"), out found);
			ZenlelixRepair.Ammo2x2EmptyRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("8a60f1e1-8c18-4c93-84e6-49ec2b3e955b"), out found);
			ZenlelixRepair.Ammo2x2LeftRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("fc52407e-bec1-441a-8828-68441c418deb"), out found);
			ZenlelixRepair.Ammo2x2LeftEmptyRuntimeId = modificationComponentContainerItem.FindTheRuntimeId(new Guid("69fdb913-b462-4f88-a614-620462c253a6"), out found);
		}

		/// <summary>
		/// Adds one repaired block's contribution to the running totals. Every check is a separate
		/// if, not an else-if, so an id equal to several fields would be credited under each of
		/// them. An id that matches no field leaves the totals unchanged. The comparison is by
		/// value against the resolved runtime ids, so the caller must pass an id from the same
		/// numbering as the component table.
		/// </summary>
		public static void UpdateZenlelixWithRepairs(ConstructableSpecialInfo zenlelix, int somethingRepaired)
		{
			// Each match adds exactly one, so a counter ends up equal to the number of such living
			// blocks passed in.
			if (somethingRepaired == ZenlelixRepair.HeartStoneRuntimeId)
			{
				zenlelix.HeartStones++;
			}
			// Gatherers and oil drills share one counter, and so do the two repairer variants
			// below.
			if (somethingRepaired == ZenlelixRepair.ResourceGathererRuntimeId || somethingRepaired == ZenlelixRepair.OilDrillRuntimeId)
			{
				zenlelix.ResourceGatherers++;
			}
			if (somethingRepaired == ZenlelixRepair.RepairOtherRuntimeId || somethingRepaired == ZenlelixRepair.RepairOtherStaticRuntimeId)
			{
				zenlelix.RepairOther++;
			}
			// Only the repair bot id raises RepairSelf.
			if (somethingRepaired == ZenlelixRepair.RepairBotRuntimeId)
			{
				zenlelix.RepairSelf++;
			}
			// A strategic antenna and a dish piece each add one to the same antenna count.
			if (somethingRepaired == ZenlelixRepair.StrategicAntennaRuntimeId || somethingRepaired == ZenlelixRepair.DishPieceRuntimeId)
			{
				zenlelix.Antennas++;
			}
			// Respawning beacons and teleport pads each have a counter of their own.
			if (somethingRepaired == ZenlelixRepair.RespawningBeaconRuntimeId)
			{
				zenlelix.SpawnBeacon++;
			}
			if (somethingRepaired == ZenlelixRepair.TeleportPadRuntimeId)
			{
				zenlelix.Teleporter++;
			}
			// Storage per unit of volume, read from the current constants on every call, so a
			// change to the constants affects later repairs. Each storage block below adds a fixed
			// multiple of this value.
			float rawResourceInstanceMass = ConfigurableConstantsNow.Instance.FinalConstants.GetValue<RawResourceStoragePerVolumeAttribute>();
			// Example: if the constant were 100, a small natural container would add 100 and a
			// large one or its mirror would add 800.
			if (somethingRepaired == ZenlelixRepair.NaturalContainerSmall)
			{
				zenlelix.MaterialCapacity += 1f * rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.NaturalContainerLarge)
			{
				zenlelix.MaterialCapacity += 8f * rawResourceInstanceMass;
			}
			// Every mirror id below adds exactly what its unmirrored counterpart adds.
			if (somethingRepaired == ZenlelixRepair.NaturalContainerLargeMirror)
			{
				zenlelix.MaterialCapacity += 8f * rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.MetalContainerSmall)
			{
				zenlelix.MaterialCapacity += 1f * rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.MetalContainerLarge)
			{
				zenlelix.MaterialCapacity += 8f * rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.MetalContainerLargeMirror)
			{
				zenlelix.MaterialCapacity += 8f * rawResourceInstanceMass;
			}
			// Small oil, scrap and crystal containers use a multiplier of 2, twice that of the
			// small natural, metal and misc containers.
			if (somethingRepaired == ZenlelixRepair.OilContainerSmall)
			{
				zenlelix.MaterialCapacity += 2f * rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.OilContainerLarge)
			{
				zenlelix.MaterialCapacity += 8f * rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.OilContainerLargeMirror)
			{
				zenlelix.MaterialCapacity += 8f * rawResourceInstanceMass;
			}
			// The head variants of the large oil container add the same 8 units as the body and
			// its mirror.
			if (somethingRepaired == ZenlelixRepair.OilContainerLargeHead)
			{
				zenlelix.MaterialCapacity += 8f * rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.OilContainerLargeHeadMirror)
			{
				zenlelix.MaterialCapacity += 8f * rawResourceInstanceMass;
			}
			// Scrap containers follow the oil pattern: 2 units for the small one, and 8 for the
			// large one and its mirror.
			if (somethingRepaired == ZenlelixRepair.ScrapContainerSmall)
			{
				zenlelix.MaterialCapacity += 2f * rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.ScrapContainerLarge)
			{
				zenlelix.MaterialCapacity += 8f * rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.ScrapContainerLargeMirror)
			{
				zenlelix.MaterialCapacity += 8f * rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.CrystalContainerSmall)
			{
				zenlelix.MaterialCapacity += 2f * rawResourceInstanceMass;
			}
			// The large crystal container adds 4 units, half of what the other large containers
			// add, and it has no mirror id.
			if (somethingRepaired == ZenlelixRepair.CrystalContainerLarge)
			{
				zenlelix.MaterialCapacity += 4f * rawResourceInstanceMass;
			}
			// Misc containers follow the natural and metal pattern: 1 unit for the small one, and
			// 8 for the large one and its mirror.
			if (somethingRepaired == ZenlelixRepair.MiscContainerSmall)
			{
				zenlelix.MaterialCapacity += 1f * rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.MiscContainerLarge)
			{
				zenlelix.MaterialCapacity += 8f * rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.MiscContainerLargeMirror)
			{
				zenlelix.MaterialCapacity += 8f * rawResourceInstanceMass;
			}
			// Coal adds 3.5 units and large coal adds 10.5, three times as much; with a constant
			// of 100 that is 350 and 1050.
			if (somethingRepaired == ZenlelixRepair.Coal)
			{
				zenlelix.MaterialCapacity += 3.5f * rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.CoalLarge)
			{
				zenlelix.MaterialCapacity += 10.5f * rawResourceInstanceMass;
			}
			// Cargo adds the largest multiple in this method, 108 units, which is 10800 with a
			// constant of 100.
			if (somethingRepaired == ZenlelixRepair.Cargo)
			{
				zenlelix.MaterialCapacity += 108f * rawResourceInstanceMass;
			}
			// The full and empty fuel storage tank each add a single unit.
			if (somethingRepaired == ZenlelixRepair.FuelStorageTankRuntimeId || somethingRepaired == ZenlelixRepair.FuelStorageTankEmptyRuntimeId)
			{
				zenlelix.MaterialCapacity += rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.FuelBoxRuntimeId || somethingRepaired == ZenlelixRepair.FuelBoxEmptyRuntimeId)
			{
				zenlelix.MaterialCapacity += rawResourceInstanceMass;
			}
			// Fuel boxes scale as 1, 2, 4 and 9 units for the plain, 2m, 4m and 3m x 3m ids,
			// whether full or empty.
			if (somethingRepaired == ZenlelixRepair.FuelBox2mRuntimeId || somethingRepaired == ZenlelixRepair.FuelBox2mEmptyRuntimeId)
			{
				zenlelix.MaterialCapacity += 2f * rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.FuelBox4mRuntimeId || somethingRepaired == ZenlelixRepair.FuelBox4mEmptyRuntimeId)
			{
				zenlelix.MaterialCapacity += 4f * rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.FuelBox3mx3mRuntimeId || somethingRepaired == ZenlelixRepair.FuelBox3mx3mEmptyRuntimeId)
			{
				zenlelix.MaterialCapacity += 9f * rawResourceInstanceMass;
			}
			// Energy per battery unit is a fixed 15000 set here and not read from the constants,
			// so battery capacity ignores the storage constant.
			float energyPerBatteryUnit = 15000f;
			if (somethingRepaired == ZenlelixRepair.BatteryRuntimeId)
			{
				zenlelix.EnergyCapacity += energyPerBatteryUnit;
			}
			// A medium battery or its mirror adds 8 units, which is 120000.
			if (somethingRepaired == ZenlelixRepair.BatteryMediumRuntimeId)
			{
				zenlelix.EnergyCapacity += energyPerBatteryUnit * 8f;
			}
			if (somethingRepaired == ZenlelixRepair.BatteryMediumMirrorRuntimeId)
			{
				zenlelix.EnergyCapacity += energyPerBatteryUnit * 8f;
			}
			// The large battery adds 9 units, 135000, and the beam battery below adds 4 units,
			// 60000.
			if (somethingRepaired == ZenlelixRepair.BatteryLargeRuntimeId)
			{
				zenlelix.EnergyCapacity += energyPerBatteryUnit * 9f;
			}
			if (somethingRepaired == ZenlelixRepair.BatteryBeamRuntimeId)
			{
				zenlelix.EnergyCapacity += energyPerBatteryUnit * 4f;
			}
			// Ammo barrels and parts add one unit each, full or empty. The 2m ammo ids add 2
			// units, and the 2x2 and 2x2 left ids, full or empty, add 4.
			if (somethingRepaired == ZenlelixRepair.AmmoBarrelRuntimeId)
			{
				zenlelix.MaterialCapacity += rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.AmmoPartsRuntimeId)
			{
				zenlelix.MaterialCapacity += rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.AmmoBarrelEmptyRuntimeId)
			{
				zenlelix.MaterialCapacity += rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.AmmoPartsEmptyRuntimeId)
			{
				zenlelix.MaterialCapacity += rawResourceInstanceMass;
			}
			if (somethingRepaired == ZenlelixRepair.Ammo2mRuntimeId)
			{
				zenlelix.MaterialCapacity += rawResourceInstanceMass * 2f;
			}
			if (somethingRepaired == ZenlelixRepair.Ammo2mEmptyRuntimeId)
			{
				zenlelix.MaterialCapacity += rawResourceInstanceMass * 2f;
			}
			if (somethingRepaired == ZenlelixRepair.Ammo2x2RuntimeId)
			{
				zenlelix.MaterialCapacity += rawResourceInstanceMass * 4f;
			}
			if (somethingRepaired == ZenlelixRepair.Ammo2x2EmptyRuntimeId)
			{
				zenlelix.MaterialCapacity += rawResourceInstanceMass * 4f;
			}
			// The left-handed 2x2 ammo ids add the same 4 units as the plain 2x2 ones.
			if (somethingRepaired == ZenlelixRepair.Ammo2x2LeftRuntimeId)
			{
				zenlelix.MaterialCapacity += rawResourceInstanceMass * 4f;
			}
			if (somethingRepaired == ZenlelixRepair.Ammo2x2LeftEmptyRuntimeId)
			{
				zenlelix.MaterialCapacity += rawResourceInstanceMass * 4f;
			}
			// RTG volume rises by 2, 4 or 27 for the small, medium and large ids, so one large and
			// one small RTG give 29.
			if (somethingRepaired == ZenlelixRepair.RtgSmall)
			{
				zenlelix.RTGVolume += 2f;
			}
			if (somethingRepaired == ZenlelixRepair.RtgMedium)
			{
				zenlelix.RTGVolume += 4f;
			}
			if (somethingRepaired == ZenlelixRepair.RtgLarge)
			{
				zenlelix.RTGVolume += 27f;
			}
		}

		/// <summary>
		/// Each id field starts at -1, and the static constructor overwrites it before any member
		/// of the class is used. The first ten are private and are compared only inside
		/// UpdateZenlelixWithRepairs.
		/// </summary>
		private static int HeartStoneRuntimeId = -1;

		private static int ResourceGathererRuntimeId = -1;

		private static int OilDrillRuntimeId = -1;

		private static int RepairOtherRuntimeId = -1;

		private static int RepairOtherStaticRuntimeId = -1;

		private static int RepairBotRuntimeId = -1;

		private static int StrategicAntennaRuntimeId = -1;

		private static int DishPieceRuntimeId = -1;

		private static int RespawningBeaconRuntimeId = -1;

		private static int TeleportPadRuntimeId = -1;

		/// <summary>
		/// The container and storage ids from here on are public and not readonly, so other code
		/// can read or reassign them. A reassignment changes which block UpdateZenlelixWithRepairs
		/// credits.
		/// </summary>
		public static int NaturalContainerSmall = -1;

		public static int NaturalContainerLarge = -1;

		public static int NaturalContainerLargeMirror = -1;

		public static int MetalContainerSmall = -1;

		public static int MetalContainerLarge = -1;

		public static int MetalContainerLargeMirror = -1;

		public static int OilContainerSmall = -1;

		public static int OilContainerLarge = -1;

		public static int OilContainerLargeMirror = -1;

		public static int OilContainerLargeHead = -1;

		public static int OilContainerLargeHeadMirror = -1;

		public static int ScrapContainerSmall = -1;

		public static int ScrapContainerLarge = -1;

		public static int ScrapContainerLargeMirror = -1;

		public static int CrystalContainerSmall = -1;

		public static int CrystalContainerLarge = -1;

		public static int MiscContainerSmall = -1;

		public static int MiscContainerLarge = -1;

		public static int MiscContainerLargeMirror = -1;

		public static int Coal = -1;

		public static int CoalLarge = -1;

		public static int Cargo = -1;

		public static int FuelStorageTankRuntimeId = -1;

		public static int FuelBoxRuntimeId = -1;

		public static int FuelBox2mRuntimeId = -1;

		public static int FuelBox4mRuntimeId = -1;

		public static int FuelBox3mx3mRuntimeId = -1;

		public static int FuelStorageTankEmptyRuntimeId = -1;

		public static int FuelBoxEmptyRuntimeId = -1;

		public static int FuelBox2mEmptyRuntimeId = -1;

		public static int FuelBox4mEmptyRuntimeId = -1;

		public static int FuelBox3mx3mEmptyRuntimeId = -1;

		public static int BatteryRuntimeId = -1;

		public static int BatteryMediumRuntimeId = -1;

		public static int BatteryMediumMirrorRuntimeId = -1;

		public static int BatteryLargeRuntimeId = -1;

		public static int BatteryBeamRuntimeId = -1;

		public static int AmmoBarrelRuntimeId = -1;

		public static int AmmoBarrelEmptyRuntimeId = -1;

		public static int AmmoPartsRuntimeId = -1;

		public static int AmmoPartsEmptyRuntimeId = -1;

		public static int Ammo2mRuntimeId = -1;

		public static int Ammo2mEmptyRuntimeId = -1;

		public static int Ammo2x2RuntimeId = -1;

		public static int Ammo2x2EmptyRuntimeId = -1;

		public static int Ammo2x2LeftRuntimeId = -1;

		public static int Ammo2x2LeftEmptyRuntimeId = -1;

		/// <summary>
		/// The RTG ids are private, like the counter ids, and only the RTGVolume checks read them.
		/// </summary>
		private static int RtgSmall = -1;

		private static int RtgMedium = -1;

		private static int RtgLarge = -1;
	}
}
