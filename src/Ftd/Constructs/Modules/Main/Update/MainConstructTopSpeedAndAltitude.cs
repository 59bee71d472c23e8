/*
 * Tracks a main construct's smoothed horizontal speed and altitude, and records top speed, cruise
 * speed and maximum altitude in a synchronised packet. MeasureVelocityAndAltitude is the per-step
 * entry point and first updates the speed filter. If the construct is not tractored and no
 * teleport or external stop is recent, non-client sessions may then raise the stored top speed and
 * take a one-shot cruise sample with its power, jet fuel and steam material rates. The same step
 * also updates altitude, and CapSpeeds then forces type-specific limits. Design changes decay the
 * stored values, and FrameShifted clears the position memory so that a frame shift is not read as
 * motion.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Core;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Constructs.Modules.Main.Power;
using SeltaVel.Modding;
using UnityEngine;
using SeltaVel.Core.ConstructSpecialInfo;

namespace Ftd.Constructs.Modules.Main.Update
{
	[ConstructModule(typeof(ITopSpeedAndAltitude), typeof(ITopSpeedAndAltitudeRestricted))]
	public class MainConstructTopSpeedAndAltitude : MainConstructModule, ITopSpeedAndAltitude, ITopSpeedAndAltitudeRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		private float _filteredAltitude;

		private Vector3d _lastUniversePosition;

		private bool altitudeMesurementBegins;

		/// <summary>
		/// Smoothing weight for both filters. Each step moves 1% toward the new sample, so starting
		/// from 0 a steady 100 gives 1 after one step.
		/// </summary>
		private float c = 0.01f;

		public float FilteredSpeed { get; private set; }

		public GameTime ExternalTriggerTimeToStopMeasurement { get; } = new GameTime();

		public bool MeasuringAltitude { get; private set; }

		public TopSpeedPacket SyncData { get; set; } = new TopSpeedPacket(1u);

		private ConstructableSpecialInfo _zenlelix => _construct.GetForce().ZENLELIX;

		public MainConstructTopSpeedAndAltitude(MainConstruct C) : base(C)
		{
			SyncData.GrabACruiseSpeedMeasurement.SetChangeAction(OnGrabCruiseChanged, false, false);
		}

		/// <summary>
		/// Beeps when the cruise-grab flag turns false, which happens right after a cruise sample
		/// is taken.
		/// </summary>
		private void OnGrabCruiseChanged(bool arg1, bool arg2, ChangeFunctionCallType arg3)
		{
			if (!arg1)
			{
				GUISoundManager.GetSingleton().PlayBeep();
			}
		}

		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
			SyncData.LinkUp(_zenlelix);
		}

		public override ulong UniqueSetId => 519481uL;

		protected override void CleanUp(CleanUpPhase phase)
		{
		}

		public void FrameShifted()
		{
			FilteredSpeed = 0f;
			_lastUniversePosition = Vector3d.Zero;
		}

		public void MeasureVelocityAndAltitude(bool tractored, bool stateIsOkay, bool recentlyCollidedWith, float timeSinceSpawn, float timeSinceDamaged, float fractionAliveBlocks, enumConstructableTypes type, Vector3d universePosition, IList<IPowerRequestRecurring> powerUsers)
		{
			// Zero means there is no previous position, so the first call sees no movement.
			if (_lastUniversePosition == Vector3d.Zero)
			{
				_lastUniversePosition = universePosition;
			}
			if (!tractored && stateIsOkay)
			{
				double verticalSpeed = UpdateFilteredSpeed(universePosition);
				// Measurements wait 10 on both the external stop timer and the map teleport timer.
				if (ExternalTriggerTimeToStopMeasurement.Since > 10f && MapTeleporter.Instance.TeleportTime.Since > 10f)
				{
					if (Net.NotClient)
					{
						// Top speed only rises here; it is lowered only by CapSpeeds and by
						// ResetTopSpeedAndAltitude.
						if (FilteredSpeed > _zenlelix.TopSpeed)
						{
							SyncData.TopSpeed.Us = FilteredSpeed;
							SyncData.TopSpeedPowerPerStep.Us = PowerPerStepNow(powerUsers);
							SyncData.TopSpeedFuelPerStep.Us = FuelPerStepNow();
							SyncData.TopSpeedMaterialPerSecond.Us = SteamMaterialBurnPerStepNow();
							SyncData.TopSpeedCapacity.Us = 1f;
						}
						// The cruise sample is one-shot: it copies the current readings and clears
						// the request flag.
						if (SyncData.GrabACruiseSpeedMeasurement)
						{
							SyncData.CruiseSpeed.Us = FilteredSpeed;
							SyncData.CruiseSpeedPowerPerStep.Us = PowerPerStepNow(powerUsers);
							SyncData.CruiseSpeedFuelPerStep.Us = FuelPerStepNow();
							SyncData.CruiseSpeedMaterialPerSecond.Us = SteamMaterialBurnPerStepNow();
							SyncData.GrabACruiseSpeedMeasurement.Us = false;
							SyncData.CruiseSpeedCapacity.Us = 1f;
						}
					}
					MeasureAltitude(recentlyCollidedWith, timeSinceSpawn, timeSinceDamaged, fractionAliveBlocks, type, universePosition, verticalSpeed);
				}
			}
			// The position is stored even when measurement was skipped, so the next delta covers
			// only one step.
			_lastUniversePosition = universePosition;
			CapSpeeds();
		}

		/// <summary>
		/// Vehicles get a floor of Force._minTopSpeed on top speed, and on cruise speed when that
		/// is valid. Fortresses are pinned to 3 and structures to 0, and other types are left
		/// alone.
		/// </summary>
		private void CapSpeeds()
		{
			enumConstructableTypes constructableType = _construct.GetConstructableType();
			if (constructableType == enumConstructableTypes.vehicle)
			{
				SyncData.TopSpeed.Us = Mathf.Max(Force._minTopSpeed, SyncData.TopSpeed);
				if (_zenlelix.CruiseSpeedValid)
				{
					SyncData.CruiseSpeed.Us = Mathf.Max(Force._minTopSpeed, SyncData.CruiseSpeed);
				}
			}
			else if (constructableType == enumConstructableTypes.fortress)
			{
				SyncData.TopSpeed.Us = 3f;
			}
			else if (constructableType == enumConstructableTypes.structure)
			{
				SyncData.TopSpeed.Us = 0f;
			}
		}

		/// <summary>
		/// Speed is displacement divided by the fixed step, with the step clamped to at least
		/// 0.0001 so it never divides by zero. The vertical part is returned for the altitude logic
		/// and removed before the magnitude feeds the filter.
		/// </summary>
		private double UpdateFilteredSpeed(Vector3d universePosition)
		{
			Vector3d delta = universePosition - _lastUniversePosition;
			Vector3d velocity = delta / Mathf.Max(0.0001f, GameTimer.Instance.FixedDeltaTimeCache);
			double verticalSpeed = velocity.y;
			velocity.y = 0.0;
			double magnitude = velocity.magnitude;
			FilteredSpeed = FilteredSpeed * (1f - c) + c * (float)magnitude;
			return verticalSpeed;
		}

		/// <summary>
		/// Altitude is measured only when more than 5 has passed since damage and 10 since a
		/// teleport, over 20% of blocks are alive, and there has been no recent collision.
		/// Measurement latches on once the construct rises after its first second, or at once for
		/// fortresses, and nothing here resets the latch. The filtered altitude starts at 0 and
		/// closes 1% of the gap each step, and the stored maximum never drops here.
		/// </summary>
		private void MeasureAltitude(bool recentlyCollidedWith, float timeSinceSpawn, float timeSinceDamaged, float fractionAliveBlocks, enumConstructableTypes type, Vector3d universePosition, double vertVel)
		{
			MeasuringAltitude = false;
			if (timeSinceDamaged > 5f && MapTeleporter.Instance.TeleportTime.Since > 10f && fractionAliveBlocks > 0.2f && !recentlyCollidedWith)
			{
				if (!altitudeMesurementBegins && timeSinceSpawn > 1f && vertVel > 0.0)
				{
					altitudeMesurementBegins = true;
				}
				else if (type == enumConstructableTypes.fortress)
				{
					altitudeMesurementBegins = true;
				}
				if (altitudeMesurementBegins)
				{
					_filteredAltitude = _filteredAltitude * (1f - c) + c * (float)universePosition.y;
					SyncData.MaxAltitude.Us = Mathf.Max(_filteredAltitude, _zenlelix.MaxAltitude);
					MeasuringAltitude = true;
				}
			}
		}

		/// <summary>
		/// Blocks that share one stats object are counted once per frame through
		/// MeasurementsLastVisited. Efficiency is net piston energy per unit of steam; if it cannot
		/// be computed or lies outside 0.1 to 0.8, it is taken as 0.5. For example, 100 propeller
		/// energy at 0.5 efficiency needs 200 steam, which is then divided by SteamPerMaterial.
		/// </summary>
		private float SteamMaterialBurnPerStepNow()
		{
			ulong frameCounter = GameTimer.Instance.FrameCounter;
			List<SteamBoilerController> blocks = _construct.iBlockTypeStorage.SteamBoilerControllerStore.Blocks;
			float propellerEnergy = 0f;
			float netPistonEnergy = 0f;
			float steamUsed = 0f;
			for (int i = 0; i < blocks.Count; i++)
			{
				SteamStats stats = blocks[i].Stats;
				if (stats == null || stats.MeasurementsLastVisited == frameCounter)
				{
					continue;
				}
				stats.MeasurementsLastVisited = frameCounter;
				propellerEnergy += stats.PropellerEnergyUsed.LastSecondAverage;
				netPistonEnergy += stats.PistonEnergyAdded.LastSecondAverage - stats.CrankFrictionLoss.LastSecondAverage;
				steamUsed += stats.PistonSteamUsed.LastSecondAverage + stats.SteamVented.LastSecondAverage;
			}
			if (propellerEnergy == 0f)
			{
				return 0f;
			}
			float steamEfficiency = 0f;
			if (netPistonEnergy > 0f && steamUsed > 0f)
			{
				steamEfficiency = netPistonEnergy / steamUsed;
			}
			if (steamEfficiency < 0.1f || steamEfficiency > 0.8)
			{
				steamEfficiency = 0.5f;
			}
			float result = propellerEnergy / steamEfficiency / SteamConstants.SteamPerMaterial;
			return result;
		}

		/// <summary>
		/// Returns the share of maximum power currently allocated to propulsion users.
		/// </summary>
		private float PropulsionPowerFractionNow()
		{
			SortedList<IPowerRequestRecurring> users = _construct.PowerUsageCreationAndFuel.Users;
			float propulsionPower = 0f;
			foreach (IPowerRequestRecurring user in users)
			{
				if (user.Type == PowerRequestType.Propulsion)
				{
					propulsionPower += user.PowerAllocated;
				}
			}
			return propulsionPower / _construct.PowerUsageCreationAndFuel.MaxPower;
		}

		private float FuelPerStepNow()
		{
			float fuelPerStep = 0f;
			for (int i = 0; i < _construct.iBlockTypeStorage.JetControllers.Blocks.Count; i++)
			{
				JetController jetController = _construct.iBlockTypeStorage.JetControllers.Blocks[i];
				fuelPerStep += jetController.GetFuelUsagePerStepForThrustAtTheMoment();
			}
			return fuelPerStep;
		}

		/// <summary>
		/// Sums the power allocated to propulsion-type requests in the given list.
		/// </summary>
		private static float PowerPerStepNow(IList<IPowerRequestRecurring> powerUsers)
		{
			float propulsionPower = 0f;
			for (int i = 0; i < powerUsers.Count; i++)
			{
				IPowerRequestRecurring powerUser = powerUsers[i];
				if (powerUser.Type == PowerRequestType.Propulsion)
				{
					propulsionPower += powerUser.PowerAllocated;
				}
			}
			return propulsionPower;
		}

		/// <summary>
		/// Only non-client sessions decay values. A sub-construct change halves them (40 becomes
		/// 20), a block add or remove trims 5% (40 becomes 38), and any other change type only
		/// re-applies the caps.
		/// </summary>
		public void ResetTopSpeedAndAltitude(DesignChangeType changeType)
		{
			if (!Net.NotClient)
			{
				return;
			}
			if (changeType == DesignChangeType.SubConstructChange)
			{
				SyncData.TopSpeed.Us *= 0.5f;
				SyncData.TopSpeedCapacity.Us *= 0.5f;
				SyncData.MaxAltitude.Us *= 0.5f;
				if (_zenlelix.CruiseSpeedValid)
				{
					SyncData.CruiseSpeed.Us *= 0.5f;
					SyncData.CruiseSpeedCapacity.Us *= 0.5f;
				}
			}
			else if (changeType == DesignChangeType.BlockAddRemove)
			{
				SyncData.TopSpeed.Us *= 0.95f;
				SyncData.TopSpeedCapacity.Us *= 0.95f;
				SyncData.MaxAltitude.Us *= 0.95f;
				if (_zenlelix.CruiseSpeedValid)
				{
					SyncData.CruiseSpeed.Us *= 0.95f;
					SyncData.CruiseSpeedCapacity.Us *= 0.95f;
				}
			}
			CapSpeeds();
		}
	}
}
