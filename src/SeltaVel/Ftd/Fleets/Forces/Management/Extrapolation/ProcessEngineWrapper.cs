/*
 * Advances the economy of forces that are out of play by configuring each force's process engine
 * from its construct statistics and then running it over the time step. Run picks the out-of-play
 * forces, derives a harvest factor from the faction's controller and looks up the resource zone at
 * the force's position, then passes all of it to ProcessForce. ProcessForce sets harvesting,
 * refining, power generation and movement demands before engine.Run applies them against the
 * force's resource store. ProcessForceMovingCostsOnly does the same without harvesting or
 * refining.
 */
using SeltaVel.Core.ConstructSpecialInfo;

namespace SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation
{
	using System.Collections.Generic;
	using SeltaVel.Core.Help;
	using SeltaVel.Core.Id;
	using SeltaVel.Ftd.AchievementsAndStats;
	using SeltaVel.Ftd.Planets.Instances;
	using SeltaVel.Ftd.Planets.Instances.Factions;
	using SeltaVel.Ftd.Planets.Instances.Resources;
	using SeltaVel.Profiling;
	using SeltaVel.ResourceGatherer;
	using UnityEngine;

	public static class ProcessEngineWrapper
	{
		public static void Run(List<Force> forces, float dt)
		{
			if (P.Active)
			{
				FleetForceProfiler.Instance.OutOfPlayManagement.Start();
			}

			for (int i = 0; i < forces.Count; i++)
			{
				Force f = forces[i];

				if (f.State != enumForceState.OutOfPlay)
				{
					continue;
				}

				var trs = f.GetResourceStore();
				ProcessEngine pe = f.OutOfPlayProcessEngine;
				var zenlelix = f.ZENLELIX;
				float ratio = 1;
				// Forces of AI_General-controlled factions gather at FactionHqGrowthFactor from
				// the instance settings; all others gather at the normal rate.
				if (f.FactionId.FactionInst().eController == FactionController.AI_General)
				{
					ratio = InstanceSpecification.i.Header.CommonSettings.FactionHqGrowthFactor;
				}
				else
				{
					ratio = 1;
				}

				IResourceZone rz;
				// A null rz from this lookup switches harvesting off in HarvestResource.
				StaticResourceZoneHelper.AmIInResourceZone(f.GetGamePositionOfForce(), out rz, true);
				ProcessForce(pe, f.FactionId, trs, zenlelix, ratio, rz, dt, f.MothershipAndDrone.IsDrone, f.GetDistanceForFuelUsage(), f.GetSpeedSettingSpeed());
			}

			if (P.Active)
			{
				FleetForceProfiler.Instance.OutOfPlayManagement.Finish();
			}
		}

		public static void ProcessForce(
			ProcessEngine engine, ObjectId team,
			IResourceStore trs,
			ConstructableSpecialInfo zenlelix,
			float gatherFactor,
			IResourceZone rz,
			float dt,
			bool isDrone,
			double distanceForFuelUsage,
			float topSpeed)
		{
			// Every component is configured before engine.Run, which applies this step's settings
			// to the store; drones skip movement costs.
			HarvestResource(engine, zenlelix, rz, gatherFactor);
			ProduceFuel(engine, team, zenlelix);

			RtgEnergyProduction(engine, zenlelix);
			EngineSetupAndBatteryCharging(engine, zenlelix);
			if (!isDrone)
			{
				MovementCosts(engine, distanceForFuelUsage, topSpeed, zenlelix, dt);
			}

			engine.Run(trs, dt);
		}

		public static void ProcessForceMovingCostsOnly(
			ProcessEngine engine, IResourceStore trs,
			ConstructableSpecialInfo zenlelix,
			float dt,
			bool isDrone,
			double distanceForFuelUsage,
			float topSpeed)
		{
			RtgEnergyProduction(engine, zenlelix);
			EngineSetupAndBatteryCharging(engine, zenlelix);
			if (!isDrone)
			{
				MovementCosts(engine, distanceForFuelUsage, topSpeed, zenlelix, dt);
			}

			engine.Run(trs, dt);
		}

		/// <summary>
		/// Scales movement power, material and fuel use by how close the actual speed is to the top
		/// speed. Example: distance 50 over dt 0.5 gives speed 100; with topSpeed 200 the ratio is
		/// 0.5, so half the full-speed power and consumption are charged. A zero top speed gives a
		/// zero ratio and no cost.
		/// </summary>
		public static void MovementCosts(ProcessEngine engine, double distance, float topSpeed, ConstructableSpecialInfo zenlelix, float dt)
		{
			float speed = (float)distance / dt;
			float ratio = topSpeed == 0 ? 0 : speed / topSpeed;
			ratio = Clamping.Clamp01(ratio);

			var fuel = engine.GetPassiveChange(PassiveType.MovementFromFuel);
			var material = engine.GetPassiveChange(PassiveType.MovementFromMaterials);
			var power = engine.GetUser(UserType.MovementFromPower);

			power.PowerRequired = zenlelix.PowerPerStepUsedToAchieveSpeedSetting * ratio;
			// Negative creation rates make these passives consume material and fuel.
			material.CreatedPerSecond = -zenlelix.MaterialPerSecondUsedToAchieveSpeedSettingWithSteamPropellersAndJets * ratio;
			fuel.CreatedPerSecond = -zenlelix.FuelPerSecondUsedToAchieveSpeedSetting * ratio / GameConstants.MaterialToFuelRatio;
		}

		public static void RtgEnergyProduction(ProcessEngine engine, ConstructableSpecialInfo zenlelix)
		{
			var rtgEnergy = engine.GetPassiveChange(PassiveType.RtgEnergyGrowth);
			rtgEnergy.CreatedPerSecond = zenlelix.RtgProductionPerSecondWithDamage;
		}

		/// <summary>
		/// Sets output limits, efficiencies and priorities for each power creator, plus the passive
		/// battery-charging producers. A creator whose construct lacks the matching part gets zero
		/// maximum output rather than being removed, so it contributes nothing.
		/// </summary>
		public static void EngineSetupAndBatteryCharging(ProcessEngine engine, ConstructableSpecialInfo zenlelix)
		{
			var cjeProduction = engine.GetCreator(CreatorType.CjeGenerator);
			if (zenlelix.CjeGeneratorPowerOutput > 0)
			{
				cjeProduction.MaximumPowerOutput = zenlelix.CjeGeneratorPowerOutput;
				cjeProduction.Efficiency = zenlelix.CjeGeneratorPowerOutputEfficiency;
				cjeProduction.Priority = zenlelix.CjeGeneratorPriority;
			}
			else
			{
				cjeProduction.MaximumPowerOutput = 0;
			}

			var fuelEngine = engine.GetCreator(CreatorType.Fuel);
			if (zenlelix.EngineFuelBurnPerPower > 0)
			{
				fuelEngine.MaximumPowerOutput = zenlelix.EnginePowerWithDamage;
				fuelEngine.Efficiency = zenlelix.FuelEngineEfficiency * GameConstants.MaterialToFuelRatio;
				fuelEngine.Priority = zenlelix.FuelEnginePriority;
			}
			else
			{
				fuelEngine.MaximumPowerOutput = 0;
			}

			var steamEngine = engine.GetCreator(CreatorType.Steam);
			steamEngine.MaximumPowerOutput = zenlelix.SteamPowerWithDamage;
			steamEngine.Efficiency = zenlelix.AverageMaterialToSteamPower;
			steamEngine.Priority = zenlelix.SteamEnginePriority;

			var electricEngine = engine.GetCreator(CreatorType.Electric);
			electricEngine.Priority = zenlelix.ElectricEnginePriority;
			// The electric engine needs both an energy capacity and a battery supply limit; if
			// either is zero, it is disabled.
			if (zenlelix.EnergyCapacity > 0 && zenlelix.MaximumElectricEngineBatterySupply > 0)
			{
				electricEngine.MaximumPowerOutput = zenlelix.ElectricPowerWithDamage;
			}
			else
			{
				electricEngine.MaximumPowerOutput = 0;
			}

			fuelEngine.MaxFractionForBatteryCharge = zenlelix.FuelEngineBatteryChargeFactor;
			steamEngine.MaxFractionForBatteryCharge = zenlelix.SteamEngineBatteryChargeFactor;
			// The CJE generator may not divert any of its output to battery charging.
			cjeProduction.MaxFractionForBatteryCharge = 0;

			var steamTurbines = engine.GetPassiveChange(PassiveType.SteamTurbineEnergyProduction);
			steamTurbines.ProductionEfficiency = zenlelix.AverageMaterialToSteamPower;
			// Turbine and CJE passive output is scaled by the fraction allowed for battery
			// charging.
			steamTurbines.CreatedPerSecond = zenlelix.SteamTurbinePowerWithDamage * zenlelix.SteamTurbineBatteryChargeFactor;

			var cjeProd = engine.GetPassiveChange(PassiveType.CjeGeneratorEnergyProduction);
			cjeProd.ProductionEfficiency = zenlelix.CjeGeneratorEnergyOutputEfficiency;
			cjeProd.CreatedPerSecond = zenlelix.CjeGeneratorEnergyOutput * zenlelix.CjeGeneratorBatteryChargeFactor;
		}
		
		/// <summary>
		/// Configures the harvesting converter from the resource zone the force sits in. Without a
		/// zone, every limit is zeroed and Take is cleared, so nothing is drawn. Otherwise
		/// consumption is capped at the zone's material quantity, and power use scales with
		/// harvesting capacity and rateModifier.
		/// </summary>
		public static void HarvestResource(ProcessEngine engine, ConstructableSpecialInfo zenlelix, IResourceZone rz, float rateModifier)
		{
			
			ResourceConverterPowerUser harvest = engine.GetResourceConverterPowerUser(UserType.Harvesting);

			if (rz == null)
			{
				harvest.ConsumptionCap = 0;
				harvest.Take = null;
				harvest.MaximumPowerUsage = 0;
				harvest.MinimumPower = 0;
				return;
			}

			harvest.ConsumptionCap = rz.MapResourceZone.Material.Quantity;
			harvest.MaximumPowerUsage = ResourceGathererAbstract.PowerUsePerFixedUpdate * zenlelix.HarvestingCapacityWithDamage * rateModifier;
			// Minimum power is 5% of the maximum: a maximum of 200 gives a floor of 10.
			harvest.MinimumPower = harvest.MaximumPowerUsage * 0.05f;
			// The amount harvested this tick comes out of the zone's (merged) material.
			harvest.Take = f => rz.MapResourceZone.MergedMaterial.Take(f);
		}

		/// <summary>
		/// Runs the refinery passive only when it is switched on and the construct holds more
		/// material than the refinery needs; otherwise its rate is zeroed.
		/// </summary>
		public static void ProduceFuel(ProcessEngine engine, ObjectId team, ConstructableSpecialInfo zenlelix)
		{
			var passive = engine.GetPassiveChange(PassiveType.RunningARefinery);
			if (zenlelix.FuelProductionOnOff && zenlelix.Material > GameConstants.MaterialNeededToRunRefinery)
			{
				passive.Destination = (f) =>
				{
					// Output goes to the team's resource store rather than the force's, and counts
					// toward stats only when team equals GAME_STATE.MyTeam.
					ResourceManager.GetResourceStore(team).Material.Give(f);
					if (team == GAME_STATE.MyTeam)
					{
						FtdAchievementAndStatListener.Instance.CommoditiesMade(f);
					}
				};
				passive.CreatedPerSecond = zenlelix.CommodityProductionPerSecondWithDamage;
				passive.ProductionEfficiency = zenlelix.CommodityProductionEfficiency;
			}
			else
			{
				passive.CreatedPerSecond = 0;
			}
		}
	}
}
