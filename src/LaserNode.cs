/*
 * Gathers laser couplers into a network node that draws recurring power to charge their beams and
 * hands out stored beam energy when the laser fires. Before each feeler pass,
 * PriorToSendingOutFeelers empties the coupler and cutter lists and the regulator. After the pass,
 * AfterSendingOutFeelers copies the regulator then held into every beam. Each power cycle runs
 * IdealUsage to size the request, then Use to spread the granted energy over the beams.
 * GetCWEnergyAvailable and GetPulsedEnergyAvailable sum firing damage, and HasToWaitForCharge uses
 * their last sums and cached totals to hold fire until the regulator's thresholds are met.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Blocks.Lasers;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;
using SeltaVel.Ftd.Factories;

public class LaserNode : GovernedNode<LaserMultipurpose>
{
	/// <summary>
	/// Registers one recurring power request with the main construct. OnNodeDestroy removes that
	/// same request, so the two calls must stay paired.
	/// </summary>
	public LaserNode(AllConstruct C, LaserMultipurpose B) : base(C, 10000, B)
	{
		this._powerUse = new PowerRequestRecurring(this, PowerRequestType.Laser, new Func<int>(this.PriorityData.Get), new Action<int>(this.PriorityData.Set))
		{
			fnCalculateIdealPowerUse = new Action<IPowerRequestRecurring>(this.IdealUsage),
			fnUseAllocatedPower = new Action<IPowerRequestRecurring>(this.Use)
		};
		this.MainConstruct.PowerUsageCreationAndFuelRestricted.AddRecurringPowerUser(this._powerUse);
	}

	public LaserOutputRegulator Regulator { get; set; }

	public bool IsOffensive { get; set; }

	/// <summary>
	/// Priority that the power request reads and writes through its Get and Set delegates.
	/// </summary>
	public PowerUserData PriorityData { get; set; } = new PowerUserData(34852U);

	public List<LaserCutter> Cutters { get; set; } = new List<LaserCutter>();

	private void IdealUsage(IPowerRequestRecurring request)
	{
		// While the construct is waiting to load munitions, the node requests no power at all.
		if (this.MainConstruct.MunitionsWaitingToBeLoaded)
		{
			request.IdealCalculationValue = 0f;
			request.IdealPower = 0f;
			return;
		}
		float shortage = 0f;
		float idealEnergy = 0f;
		for (int i = 0; i < this.couplers.Count; i++)
		{
			LaserCoupler laserCoupler = this.couplers[i];
			for (int j = 0; j < laserCoupler.beamInfo.Length; j++)
			{
				BeamInfo beamInfo = laserCoupler.beamInfo[j];
				shortage = beamInfo.EnergyShortage;
				// Each beam asks for one fixed frame of pumping or its shortage, whichever is
				// smaller. With 5 cubic metres and a 0.02 second step, that is 24 × 5 × 0.02 =
				// 2.4, or only 1 if just 1 is missing.
				idealEnergy += Mathf.Min(beamInfo.CubicMetresOfPumping * LaserConstants.EnergyPumpRatePerCubicMeter * GameSpeedManager.StartingFixedDeltaTime, shortage);
			}
		}
		request.IdealCalculationValue = idealEnergy;
		// Energy times 1.25 becomes power, then dividing by the step turns it into a rate: 2.4
		// energy at a 0.02 second step asks for 150.
		request.IdealPower = idealEnergy * LaserConstants.PowerPerCavityEnergy / GameSpeedManager.StartingFixedDeltaTime;
	}

	private void Use(IPowerRequestRecurring request)
	{
		// Scales the ideal energy by the fraction of power actually supplied, so at half power the
		// beams share half of it.
		float energy = request.IdealCalculationValue * request.FractionOfPowerRequestedThatWasProvided;
		float shortage = 0f;
		float given = 0f;
		for (int i = 0; i < this.couplers.Count; i++)
		{
			LaserCoupler laserCoupler = this.couplers[i];
			for (int j = 0; j < laserCoupler.beamInfo.Length; j++)
			{
				BeamInfo beamInfo = laserCoupler.beamInfo[j];
				shortage = beamInfo.EnergyShortage;
				// Uses the request's DeltaTime, then caps the amount by the remaining budget and
				// by the beam's shortage. Beams earlier in coupler order are served first, and
				// later ones get nothing once the budget reaches zero.
				given = beamInfo.CubicMetresOfPumping * LaserConstants.EnergyPumpRatePerCubicMeter * request.DeltaTime;
				given = Mathf.Min(given, energy);
				given = Mathf.Min(given, shortage);
				beamInfo.GiveEnergy(given);
				energy -= given;
			}
		}
	}

	protected override void OnNodeDestroy()
	{
		this.MainConstruct.PowerUsageCreationAndFuelRestricted.RemoveRecurringPowerUser(this._powerUse);
	}

	public override void PriorToSendingOutFeelers()
	{
		// Clears what the last pass gathered, so removed couplers, cutters or a removed regulator
		// do not linger.
		this.couplers.Clear();
		this.Cutters.Clear();
		this.Regulator = null;
	}

	public override void AfterSendingOutFeelers()
	{
		foreach (LaserCoupler laserCoupler in this.couplers)
		{
			foreach (BeamInfo beamInfo in laserCoupler.beamInfo)
			{
				// All beams share the node's regulator, or null if the pass left none.
				beamInfo.Regulator = this.Regulator;
			}
		}
	}

	public LaserRequestReturn GetCWEnergyAvailable(bool takeIt)
	{
		float damage = 0f;
		float ap = 0f;
		int doublers = 0;
		int pumps = 0;
		// The sum stays float.MaxValue if no continuous beam has pumping, so HasEnoughShotEnergy
		// passes at once. Otherwise a pumped beam resets it to 0, and the final Max leaves it at
		// this frame's damage sum.
		this.LastCWEnergySum = float.MaxValue;
		foreach (LaserCoupler laserCoupler in this.couplers)
		{
			// Null or dead couplers are skipped.
			if (!(laserCoupler == null) && laserCoupler.IsAlive)
			{
				foreach (BeamInfo beamInfo in laserCoupler.beamInfo)
				{
					if (beamInfo.IsCW())
					{
						if (beamInfo.CubicMetresOfPumping > 0)
						{
							this.LastCWEnergySum = 0f;
						}
						doublers += beamInfo.FrequencyDoublers;
						pumps += beamInfo.CubicMetresOfPumping;
						// Only beams holding energy add damage. takeIt chooses between consuming
						// that energy and merely querying it, and consuming marks the cached
						// current energy as stale.
						if (beamInfo.Energy > 0f)
						{
							damage += beamInfo.GetDamageThisFrame();
							if (takeIt)
							{
								beamInfo.UseEnergyAvailableThisFrame();
								this.CurrentEnergyDirty = true;
							}
						}
					}
				}
			}
		}
		// Ap counts the doublers and pumps of all continuous beams, whether or not they held
		// energy.
		ap = LaserConstants.GetAp(doublers, pumps, true);
		this.LastCWEnergySum = Mathf.Max(this.LastCWEnergySum, damage);
		return new LaserRequestReturn(damage, ap, true);
	}

	public LaserRequestReturn GetPulsedEnergyAvailable(bool takeIt)
	{
		float damage = 0f;
		float ap = 0f;
		this.LastPulsedEnergySum = float.MaxValue;
		// Four slots, one per Q switch count. A pulsed beam's QSwitches must be 1 to 4 to index
		// them.
		for (int i = 0; i < 4; i++)
		{
			this.PulsedPumpTotals[i] = 0;
			this.PulsedDoublerTotals[i] = 0;
		}
		foreach (LaserCoupler laserCoupler in this.couplers)
		{
			if (!(laserCoupler == null) && laserCoupler.IsAlive)
			{
				foreach (BeamInfo beamInfo in laserCoupler.beamInfo)
				{
					if (beamInfo.IsPulsed())
					{
						if (beamInfo.CubicMetresOfPumping > 0)
						{
							this.LastPulsedEnergySum = 0f;
						}
						// Doublers are counted for every pulsed beam, but pumps only for beams
						// that fire this frame.
						this.PulsedDoublerTotals[beamInfo.QSwitches - 1] += beamInfo.FrequencyDoublers;
						if (beamInfo.Energy > 0f && beamInfo.GetReadyToFire(takeIt))
						{
							this.PulsedPumpTotals[beamInfo.QSwitches - 1] += beamInfo.CubicMetresOfPumping;
							damage += beamInfo.GetDamageThisFrame();
							if (takeIt)
							{
								beamInfo.UseEnergyAvailableThisFrame();
								this.CurrentEnergyDirty = true;
							}
						}
					}
				}
			}
		}
		int doublers = 0;
		int pumps = 0;
		for (int j = 0; j < 4; j++)
		{
			// Only Q switch groups with a firing beam add to Ap. If only group 1 fires, with 2
			// doublers and 4 pumps, Ap is 40 + 200 / 4 = 90 no matter what the other groups hold.
			if (this.PulsedPumpTotals[j] > 0)
			{
				doublers += this.PulsedDoublerTotals[j];
				pumps += this.PulsedPumpTotals[j];
			}
		}
		ap = LaserConstants.GetAp(doublers, pumps, false);
		this.LastPulsedEnergySum = Mathf.Max(this.LastPulsedEnergySum, damage);
		return new LaserRequestReturn(damage, ap, false);
	}

	public float GetTotalEnergyAvailable()
	{
		float total = 0f;
		foreach (LaserCoupler laserCoupler in this.couplers)
		{
			foreach (BeamInfo beamInfo in laserCoupler.beamInfo)
			{
				total += beamInfo.Energy;
			}
		}
		return total;
	}

	public float GetMaximumEnergy()
	{
		float total = 0f;
		for (int i = 0; i < this.couplers.Count; i++)
		{
			LaserCoupler laserCoupler = this.couplers[i];
			for (int j = 0; j < laserCoupler.beamInfo.Length; j++)
			{
				BeamInfo beamInfo = laserCoupler.beamInfo[j];
				total += beamInfo.MaxEnergy;
			}
		}
		return total;
	}

	public bool HasToWaitForCharge()
	{
		// With no regulator, a dead regulator or a zero minimum shot energy, the node never waits.
		if (this.Regulator == null || !this.Regulator.IsAlive || this.Regulator.Data.MinimumShotEnergy.Us == 0f)
		{
			return false;
		}
		// Once waiting, the node keeps waiting until the charge percent reaches BurstSize. For
		// example, 300 of 1000 energy is 30%, which clears a BurstSize of 30.
		if (this.WaitingForCharge)
		{
			if (this.TotalEnergyFraction() * 100f >= this.Regulator.Data.BurstSize.Us)
			{
				this.WaitingForCharge = false;
				return false;
			}
			return true;
		}
		else
		{
			// Pulsed beams are checked first, and either type falling short of the minimum starts
			// the wait.
			if (!this.HasEnoughShotEnergy(true))
			{
				return true;
			}
			if (!this.HasEnoughShotEnergy(false))
			{
				return true;
			}
			return false;
		}
	}

	public float TotalEnergyFraction()
	{
		// Totals are recomputed only when marked dirty. The energy queries set CurrentEnergyDirty
		// whenever they consume energy.
		if (this.MaximumEnergyDirty)
		{
			this.MaximumEnergy = this.GetMaximumEnergy();
			this.MaximumEnergyDirty = false;
		}
		if (this.CurrentEnergyDirty)
		{
			this.CurrentEnergy = this.GetTotalEnergyAvailable();
			this.CurrentEnergyDirty = false;
		}
		return this.CurrentEnergy / this.MaximumEnergy;
	}

	protected bool HasEnoughShotEnergy(bool isPulsed)
	{
		// First compares the sum from the last energy query, with a 0.05 tolerance. Only on a
		// shortfall does it query again without consuming, and a second shortfall sets
		// WaitingForCharge.
		float margin = (isPulsed ? this.LastPulsedEnergySum : this.LastCWEnergySum) - this.Regulator.Data.MinimumShotEnergy.Us;
		if (margin > -0.05f)
		{
			return true;
		}
		LaserRequestReturn laserRequestReturn = isPulsed ? this.GetPulsedEnergyAvailable(false) : this.GetCWEnergyAvailable(false);
		if (laserRequestReturn.Energy - this.Regulator.Data.MinimumShotEnergy.Us < -0.05f)
		{
			this.WaitingForCharge = true;
			return false;
		}
		return true;
	}

	public float GetFirePower()
	{
		return this.GoverningBlock.GetFirePower();
	}

	private IPowerRequestRecurring _powerUse;

	public bool WaitingForCharge;

	public bool MaximumEnergyDirty;

	public bool CurrentEnergyDirty;

	public float MaximumEnergy;

	public float CurrentEnergy;

	protected float LastPulsedEnergySum = 0f;

	protected float LastCWEnergySum = 0f;

	/// <summary>
	/// Couplers gathered by the current feeler pass; emptied in PriorToSendingOutFeelers.
	/// </summary>
	public List<LaserCoupler> couplers = new List<LaserCoupler>();

	protected int[] PulsedDoublerTotals = new int[4];

	protected int[] PulsedPumpTotals = new int[4];
}

public class LaserNodeSet : GovernedSetManager<LaserNode, LaserFeeler, LaserConnectedTypeInfo, LaserMultipurpose>
{
	public LaserNodeSet(MainConstruct C) : base(C)
	{
		this.HookUpRefreshFunctionToAChangeListener(new Guid("5166eac9-7c5c-4f6e-a96f-4604d7efbf23"), 1f);
	}

	public override LaserFeeler MakeFeeler(LaserNode node)
	{
		return new LaserFeeler(node);
	}

	public override LaserNode MakeNode(AllConstruct construct, LaserMultipurpose block)
	{
		return new LaserNode(construct, block);
	}
}
