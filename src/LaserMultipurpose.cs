/*
 * Acts as the governing block of a LaserNode and reports that laser system's stats. When the block
 * joins a construct it registers with the construct's laser node set, block store and fixed-update
 * scheduler, and it undoes all three when it leaves. Each fixed update marks the node's energies
 * dirty. The stats methods walk Node.couplers and each coupler's beamInfo entries. Firepower and
 * tooltip stats sort couplers into five groups by Q-switch count, 0 to 4, and total each group on
 * its own, because armour piercing depends on that group's doublers, its pumping volume and
 * whether it has zero Q-switches.
 */
using System.Linq;
using UnityEngine;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Blocks.Weapons;
using SeltaVel.Common.StatusChecking;
using SeltaVel.Core.Attributes.ClassUtilities;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;

[ClassNotifiesWhenLoaded]
public class LaserMultipurpose : Block, IGoverningBlock<LaserNode>, IHasLaser, IBlockWithFirepowerStats
{
	/// <summary>
	/// Set once in the static constructor; every error and tooltip string below reads from it with
	/// an inline fallback text.
	/// </summary>
	public static ILocFile _locFile;

	static LaserMultipurpose()
	{
        _locFile = Loc.GetFile("Laser_Multipurpose");
    }

	public INode NodeInterface => Node;

	[HideFromPrototypes]
	public LaserNode Node { get; set; }

	/// <summary>
	/// Adds up each coupler's blueprint material cost for its contents; Node must be set, as
	/// nothing here checks for null.
	/// </summary>
	public float StoredEnergyMaterialCost()
	{
		return Node.couplers.Sum(C => C.GetContentMaterialCostForBlueprint());
	}

	public float PumpEnergyPerSec()
	{
		// An int, so CubicMetresOfPumping is summed as whole numbers.
		var pumpingVolume = 0;
		foreach (var laserCoupler in Node.couplers)
		{
			pumpingVolume += laserCoupler.beamInfo.Sum(beam => beam.CubicMetresOfPumping);
		}

		// For example, 3 cubic metres of pumping gives 3 × EnergyPumpRatePerCubicMeter energy per
		// second.
		return pumpingVolume * LaserConstants.EnergyPumpRatePerCubicMeter;
	}

	/// <summary>
	/// Lasers use no ammo or projectile health, so both of these report zero.
	/// </summary>
	public float GetAmmoPerSec()
	{
		return 0f;
	}

	public float GetProjectileHealthPerSec()
	{
		return 0f;
	}

	public float GetPowerUsed()
	{
		var pumpingVolume = 0;
		foreach (var laserCoupler in Node.couplers)
		{
			pumpingVolume += laserCoupler.beamInfo.Sum(beam => beam.CubicMetresOfPumping);
		}

		// Uses the same pumping volume as PumpEnergyPerSec, so the result is always
		// PumpEnergyPerSec() × PowerPerCavityEnergy.
		return pumpingVolume * LaserConstants.EnergyPumpRatePerCubicMeter * LaserConstants.PowerPerCavityEnergy;
	}

	public override float GetFirePower()
	{
		// A missing node or a non-offensive laser system adds no firepower.
		if (Node == null || !Node.IsOffensive)
		{
			return 0f;
		}

		var firePower = 0f;
		var qSwitchCount = 0;
		// Runs exactly five passes, one for each Q-switch count from 0 to 4.
		do
		{
			var damagePerSec = 0f;
			var frequencyDoublers = 0;
			var pumpingVolume = 0;
			for (var i = 0; i < Node.couplers.Count; i++)
			{
				var laserCoupler = Node.couplers[i];
				foreach (var beamInfo in laserCoupler.beamInfo)
				{
					// Couplers with a different count wait for their own pass; a coupler with more
					// than four Q-switches is never counted.
					if (laserCoupler.NbQSwitches != qSwitchCount)
					{
						continue;
					}

					// Called before the beam's stats are read, so the values summed below are
					// fresh.
					beamInfo.CalculateEnergyAvailable();
					frequencyDoublers += beamInfo.FrequencyDoublers;
					damagePerSec += beamInfo.DamagePerSec;
					pumpingVolume += beamInfo.CubicMetresOfPumping;
				}
			}

			// The third argument is true only for the group with no Q-switches.
			var armourPiercing = LaserConstants.GetAp(frequencyDoublers, pumpingVolume, qSwitchCount == 0);
			// Each group's power is added separately, so two groups do not pool their AP inputs.
			firePower += FirepowerHandler.GetLaserPower(damagePerSec, armourPiercing);
			qSwitchCount++;
		}
		while (qSwitchCount < 5);

		return firePower;
	}

	public override void CheckStatus(IStatusUpdate updater)
	{
		base.CheckStatus(updater);
        // With no node, only the base checks apply.
        if (Node is null) return;
        if (Node.GetTotalEnergyAvailable() == 0)
			updater.FlagError(this, _locFile.Get("Error_NoEnergy", "No energy available", true));
    }

	/// <summary>
	/// Runs each fixed update while registered, so the node recalculates maximum and current energy
	/// every step.
	/// </summary>
	private void UpdateCharge(ITimeStep dt)
	{
		Node.MaximumEnergyDirty = true;
		Node.CurrentEnergyDirty = true;
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		// The sender, store entry and callback are added and removed in matching pairs; passing
		// the same method group to Unregister matches the delegate that was registered.
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<LaserNodeSet>().AddSender(this);
			MainConstruct.iBlockTypeStorage.LaserMultipurposeStore.Add(this);
			MainConstruct.SchedulerRestricted.RegisterForFixedUpdate(UpdateCharge);
		}
		else if(change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<LaserNodeSet>().RemoveSender(this);
			MainConstruct.iBlockTypeStorage.LaserMultipurposeStore.Remove(this);
			MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(UpdateCharge);
		}
	}

	/// <summary>
	/// Charges couplers in list order and returns false at the first failure; couplers charged
	/// earlier are not rolled back here.
	/// </summary>
	public bool ChargeCavities(ReloadType reloadType, ResourceStoreCollection resourceStores)
	{
		for (var i = 0; i < Node.couplers.Count; i++)
		{
			var laserCoupler = Node.couplers[i];
			if (!laserCoupler.InitialCharge(reloadType, resourceStores))
			{
				return false;
			}
		}

		return true;
	}

	public override void Secondary(Transform T)
	{
		new LaserSystemUi(this).ActivateGui(GuiActivateType.Stack);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		var width = 500;
		// A null Node falls through to the no-regulator description.
		tip.SetSpecial_Name(_locFile.Format("SpecialName", "{0} <color=white>{1}</color>", Name, IdSet.ParseName()), Node != null && Node.Regulator ? _locFile.Get("SpecialDescriptionRegulator", "Regulator attached, shots use a percentage of maximum cavity energy", true) : _locFile.Get("SpecialDescriptionNoRegulator", "No regulator, shots use a percentage of current cavity energy", true));
		AppendCavityStatsWithFirepower(tip, width);
		tip.SetSpecial_Interaction(_locFile.Get("Tip_QToSeeLaserStats", "Press <<Q>> for laser system stats", true));
	}

	public void AppendCavityStatsWithFirepower(ProTip tip, int width = 400)
	{
		var firePower = GetFirePower();
		// The firepower line is shown only when it is positive, so defensive or node-less lasers
		// list only cavity stats.
		if (firePower > 0)
		{
			tip.Add(Position.Top, new ProTipSegment_Text(width, _locFile.Format("Tip_Firepower", "Firepower: <<{0}>>", firePower.R2())));
		}

		AppendCavityStats(tip, width);
	}

	/// <summary>
	/// The multipliers change only the displayed damage and AP; the default of 1 shows raw values.
	/// </summary>
	public void AppendCavityStats(ProTip tip, int width = 400, float damageMultiplier = 1, float apMultiplier = 1)
	{
		var noCavities = true;
		var qSwitchCount = 0;
		do
		{
			var maxEnergy = 0f;
			var energy = 0f;
			var damagePerSec = 0f;
			var powerPerSec = 0f;
			var damageThisFrame = 0f;
			var frequencyDoublers = 0;
			var pumpingVolume = 0;
			// A null Node still runs all five passes, with zero totals, and ends at the "No
			// cavities attached" line.
			if (Node != null)
			{
				for (var i = 0; i < Node.couplers.Count; i++)
				{
					var laserCoupler = Node.couplers[i];
					foreach (var beamInfo in laserCoupler.beamInfo)
					{
						if (laserCoupler.NbQSwitches != qSwitchCount)
						{
							continue;
						}

						beamInfo.CalculateEnergyAvailable();
						maxEnergy += beamInfo.MaxEnergy;
						energy += beamInfo.Energy;
						frequencyDoublers += beamInfo.FrequencyDoublers;
						damagePerSec += beamInfo.DamagePerSec;
						powerPerSec += beamInfo.PowerPerSec;
						damageThisFrame += beamInfo.GetDamageThisFrame();
						pumpingVolume += beamInfo.CubicMetresOfPumping;
					}
				}
			}

			// A group is listed only if it has some maximum energy, which also avoids dividing by
			// zero in energyFraction.
			if (maxEnergy > 0f)
			{
				noCavities = false;
				var ap = LaserConstants.GetAp(frequencyDoublers, pumpingVolume, qSwitchCount == 0) * apMultiplier;
				var energyFraction = energy / maxEnergy;
				var energyText = _locFile.Format("String_TotalEnergy", "<b>{0}Q</b> total energy available: {1}/{2}", qSwitchCount, Mathf.Round(energy), Mathf.Round(maxEnergy));
				// Only the zero-Q group divides next-shot damage by game speed: 100 at a speed
				// factor of 2 shows 50.
				var gameSpeedDivisor = qSwitchCount != 0 ? 1f : GameSpeedManager.Instance.gameSpeedFactor;
				tip.Add(Position.Top, new ProTipSegment_BarWithTextOnIt(width, energyText, energyFraction));
				tip.Add(Position.Top, new ProTipSegment_Text(width, _locFile.Format("Tip_PowerNeeded", "Power needed:                <<{0}>>", powerPerSec.R0())));
				tip.Add(Position.Top, new ProTipSegment_Text(width, _locFile.Format("Tip_SustainedDamage", "Sustained damage/sec:  <<{0}>> (<<{1} AP>>)", (damagePerSec * damageMultiplier).R0(), ap.R1())));
				tip.Add(Position.Top, new ProTipSegment_Text(width, _locFile.Format("Tip_DamageOfNextShot", "Damage of next shot:    <<{0}>>", (damageThisFrame * damageMultiplier / gameSpeedDivisor).R0())));
				// This is the whole system's cost, so the same figure repeats under each listed
				// group.
				tip.Add(Position.Top, new ProTipSegment_Text(width, _locFile.Format("Tip_InitialChargeCost", "Initial charge cost:         <<{0}>> materials", StoredEnergyMaterialCost().R1())));
			}

			qSwitchCount++;
		}
		while (qSwitchCount < 5);

		if (noCavities)
		{
			tip.Add(Position.Top, new ProTipSegment_Text(width, _locFile.Get("Tip_NoCavities", "No cavities attached", true)));
		}
	}
}
