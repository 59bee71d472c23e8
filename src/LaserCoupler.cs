/*
 * Ties up to six laser cavities, one per feeler direction index, to the multipurpose laser. During
 * a feeler pass the coupler stamps the beam for each direction and stores the parts counted along
 * it. Any beam the pass did not stamp is reset. The Q-switch count is pushed to each beam. Beam
 * energies are saved into CavityEnergyData, so InitialCharge can either restore them or buy them
 * with material.
 */
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Factories;
using SeltaVel.Core.Types;


public class CavityEnergyData : PrototypeSystem
{
	[Variable(0U, "", "")]
	public Var<float> Cavity0 { get; set; } = new Var<float>(0f);

	[Variable(1U, "", "")]
	public Var<float> Cavity1 { get; set; } = new Var<float>(0f);

	[Variable(2U, "", "")]
	public Var<float> Cavity2 { get; set; } = new Var<float>(0f);

	[Variable(3U, "", "")]
	public Var<float> Cavity3 { get; set; } = new Var<float>(0f);

	[Variable(4U, "", "")]
	public Var<float> Cavity4 { get; set; } = new Var<float>(0f);

	[Variable(5U, "", "")]
	public Var<float> Cavity5 { get; set; } = new Var<float>(0f);

	public LaserCoupler Coupler;

	/// <summary>
	/// Indices outside 0 to 5 read as zero rather than throwing.
	/// </summary>
	public float this[int i]
	{
		get
		{
			switch (i)
			{
				case 0: return Cavity0.Us;
				case 1: return Cavity1.Us;
				case 2: return Cavity2.Us;
				case 3: return Cavity3.Us;
				case 4: return Cavity4.Us;
				case 5: return Cavity5.Us;
				default: return 0f;
			}
		}
	}

	public CavityEnergyData(uint uniqueId) : base(uniqueId)
	{
	}

	public override void Save(SuperSaverBytesWithId s, SaveCriteria criteria)
	{
		// Live beam energies are copied in only while writing; when reading, the loaded values
		// stay in place for InitialCharge.
		if (s.Writing && Coupler != null)
		{
			Cavity0.Us = Coupler.beamInfo[0].Energy;
			Cavity1.Us = Coupler.beamInfo[1].Energy;
			Cavity2.Us = Coupler.beamInfo[2].Energy;
			Cavity3.Us = Coupler.beamInfo[3].Energy;
			Cavity4.Us = Coupler.beamInfo[4].Energy;
			Cavity5.Us = Coupler.beamInfo[5].Energy;
		}
		base.Save(s, criteria);
	}
}


public class LaserCoupler : LaserComponent
{
	public static ILocFile _locFile;

	private int _qSwitches;

	public CavityEnergyData StoredEnergies { get; set; } = new CavityEnergyData(15u);

	protected override int ConnectionType => 1;

	public override bool NeedsInspectFeelerAfterDirection => true;

	public int NbQSwitches => _qSwitches;

	static LaserCoupler()
	{
		_locFile = Loc.GetFile("Laser_Coupler");
	}

	public BeamInfo[] beamInfo = new BeamInfo[6];

	public override void ComponentStart()
	{
		// Linking the data back to this coupler lets Save read beam energies; the six slots are
		// filled so later feeler calls can index them.
		StoredEnergies.Coupler = this;
		for (int i = 0; i < 6; i++)
		{
			beamInfo[i] = new BeamInfo();
		}
	}

	public override void FeelerFlowDown(LaserFeeler feeler)
	{
		Node.couplers.Add(this);
		feeler.CurrentCoupler = this;
	}

	public override float GetContentMaterialCostForBlueprint()
	{
		// Uses the same conversion as InitialCharge's UseMaterial case: spawn energy times
		// PowerPerCavityEnergy, divided by BaseFuelToPower and by MaterialToFuelRatio.
		float spawnEnergy = beamInfo.Sum((BeamInfo B) => B.GetSpawnEnergy());
		return spawnEnergy * LaserConstants.PowerPerCavityEnergy / (FuelConstants.BaseFuelToPower * GameConstants.MaterialToFuelRatio);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial_Name(_locFile.Get("SpecialName", "Laser Coupler"), _locFile.Get("SpecialDescription", "Connects laser cavities to the multipurpose laser block.  You can attach Q switches and frequency doublers to this."));
		int width = 400;
		float powerPerSec = 0f;
		float damagePerSec = 0f;
		float damageThisFrame = 0f;
		int frequencyDoublers = 0;
		for (int i = 0; i < 6; i++)
		{
			BeamInfo beamInfo = this.beamInfo[i];
			// Beams with no capacity are left out of the bars and the totals.
			if (beamInfo.MaxEnergy > 0f)
			{
				// The bar fraction and its text are taken before CalculateEnergyAvailable runs.
				float value = beamInfo.Energy / beamInfo.MaxEnergy;
				string energyText = _locFile.Format("String_Energy", "Beam {0} energy: {1}/{2}", i.ToString(), Mathf.Round(beamInfo.Energy).ToString(), Mathf.Round(beamInfo.MaxEnergy).ToString());
				beamInfo.CalculateEnergyAvailable();
				tip.Add(Position.Before, new ProTipSegment_BarWithTextOnIt(width, energyText, value));
				powerPerSec += beamInfo.PowerPerSec;
				damagePerSec += beamInfo.DamagePerSec;
				damageThisFrame += beamInfo.GetDamageThisFrame();
				frequencyDoublers += beamInfo.FrequencyDoublers;
			}
		}
		// Without Q switches, shot rate and next-shot damage are divided by the game speed factor;
		// with any Q switches they are shown as they are.
		float gameSpeedDivisor = (_qSwitches != 0) ? 1f : GameSpeedManager.Instance.gameSpeedFactor;
		// Shot rate and damage per energy are read from beam 0 alone.
		tip.Add(Position.Before, new ProTipSegment_Text(width, _locFile.Format("Tip_QShotDamage", "Q-Switches: <<{0}>> ({1} shot{2}/s, {3} damage/energy)", _qSwitches, this.beamInfo[0].ShotsPerSec / gameSpeedDivisor, (this.beamInfo[0].ShotsPerSec != 1) ? "s" : "", this.beamInfo[0].DamagePerEnergy)));
		tip.Add(Position.Before, new ProTipSegment_Text(width, _locFile.Format("Tip_PowerUse", "Power use: <<{0}>>", powerPerSec)));
		tip.Add(Position.Before, new ProTipSegment_Text(width, _locFile.Format("Tip_SustainedDamage", "Sustained damage/sec: <<{0}>>", damagePerSec)));
		tip.Add(Position.Before, new ProTipSegment_Text(width, _locFile.Format("Tip_DamAdded", "Damage added to next shot: <<{0}>>", Rounding.R0(damageThisFrame / gameSpeedDivisor))));
		tip.Add(Position.Before, new ProTipSegment_Text(width, _locFile.Format("Tip_FreqDoublers", "Frequency doublers: <<{0}>>", frequencyDoublers)));
	}

	public override string GetConnectionInstructions()
	{
		return _locFile.Get("Return_Connect", " Connect to a multipurpose laser block or another coupler.");
	}

	public override void InspectFeelerBeforeDirection(LaserFeeler feeler, Vector3i localDirection, int index, int positionIndex)
	{
		feeler.CurrentCoupler = this;
		// Stamping FeelerVersion marks this beam as reached by the current pass.
		feeler.CurrentBeam = beamInfo[index];
		feeler.CurrentBeam.FeelerVersion = feeler.ID;
	}

	public override void InspectFeelerAfterDirection(LaserFeeler feeler, Vector3i localDirection, int index)
	{
		BeamInfo beamInfo = this.beamInfo[index];
		// Parts counted along this direction go to its beam, then the feeler is zeroed so the next
		// direction starts counting from nothing.
		beamInfo.SetParts(feeler.energyCapacity, feeler.frequencyDoublers, feeler.CubicMetresOfPumping, feeler.destabilisers);
		feeler.ResetPartsToZero();
	}

	public override void SeeFeelerAfterAllConnections(LaserFeeler Feeler)
	{
		for (int i = 0; i < 6; i++)
		{
			var beam = beamInfo[i];
			// Beams not stamped by this pass were not reached by it, so they are reset.
			if (beam.FeelerVersion != Feeler.ID)
			{
				beam.Reset();
			}
		}
	}

	public override void SeeConnections(LaserConnectedTypeInfo connectedTypeInfo)
	{
		_qSwitches = connectedTypeInfo.QSwitches;
		BeamInfo[] beamInfoArray = beamInfo;
		foreach (var beamInfo in beamInfoArray)
		{
			if (beamInfo != null)
			{
				beamInfo.SetQSwitch(_qSwitches);
			}
		}
	}

	public bool InitialCharge(ReloadType reloadType, ResourceStoreCollection resourceStores)
	{
		for (int i = 0; i < beamInfo.Length; i++)
		{
			switch (reloadType)
			{
				case ReloadType.UseMaterial:
					float spawnEnergy = beamInfo[i].GetSpawnEnergy();
					if (spawnEnergy == 0f)
					{
						beamInfo[i].Energy = 0f;
						// This break leaves only the switch; the loop moves on to the next beam.
						break;
					}
					// Example: if spawn energy 100 needs 20 material and only 10 is taken, the
					// beam charges to 50, clamped to MaxEnergy.
					float required = spawnEnergy * LaserConstants.PowerPerCavityEnergy / FuelConstants.BaseFuelToPower / GameConstants.MaterialToFuelRatio;
					float materialTaken = resourceStores.TakeMaterialsWithTotalCheck(required, false);
					beamInfo[i].Energy = Mathf.Clamp(spawnEnergy * materialTaken / required, 0f, beamInfo[i].MaxEnergy);
					// A short take stops the loop at once, so later beams keep their current
					// energy and the caller gets false.
					if (materialTaken != required)
					{
						return false;
					}
					break;
				default:
					// Other reload types restore the saved energy, clamped between 0 and
					// MaxEnergy.
					beamInfo[i].Energy = Mathf.Clamp(StoredEnergies[i], 0f, beamInfo[i].MaxEnergy);
					break;
			}
		}
		return true;
	}
}
