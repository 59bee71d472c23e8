/*
 * The state of one jet, built up while feelers walk its blocks. PriorToSendingOutFeelers clears
 * it, each component then registers itself through the Add methods, and AfterSendingOutFeelers
 * sums combustion, compression and fuel before computing efficiency and maximum thrust. Thrust and
 * fuel are then split between propulsion and any generator by the generator's reserved fraction.
 */
using System.Collections.Generic;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules;
using UnityEngine;

public class JetNode : GovernedNode<JetController>
{
	public JetIntakeBase Intake;

	public JetExhaust Exhaust;

	public JetGenerator Generator;

	public JetComponent OutputComponent;

	public float FractionAboveWater;

	protected override void OnNodeDestroy()
	{
	}

	public void AddExhaust(JetExhaust exhaust)
	{
		this.Exhaust = exhaust;
	}

	public void AddIntake(JetIntakeBase intake)
	{
		// Only the first intake found is kept for a pass.
		if (this.Intake == null)
		{
			this.Intake = intake;
		}
	}

	public void AddGenerator(JetGenerator generator)
	{
		this.Generator = generator;
	}

	public void AddAuxIntake(JetIntakeExtension intakeExtension)
	{
		// Aux intakes count only when the node's intake is a JetIntake; they are dropped when no
		// intake has registered yet.
		if (this.Intake is JetIntake)
		{
			this.AuxIntakes.Add(intakeExtension);
		}
	}

	public void AddCompressor(JetCompressor compressor)
	{
		this.Compressors.Add(compressor);
	}

	public void AddCombuster(JetCombuster combuster)
	{
		this.Combusters.Add(combuster);
	}

	public float BaseThrust { get; private set; }

	public float BaseFuelPerSec { get; private set; }

	public float Compression { get; private set; }

	public float Combustion { get; private set; }

	public float Efficiency { get; private set; }

	public float MaxThrust { get; private set; }

	public float MaxFuelPerSec { get; private set; }

	public float BaseMaterialPerSec
	{
		get
		{
			return this.BaseFuelPerSec / GameConstants.MaterialToFuelRatio;
		}
	}

	public float MaxMaterialPerSec
	{
		get
		{
			return this.MaxFuelPerSec / GameConstants.MaterialToFuelRatio;
		}
	}

	public float MaxFuelForThrust
	{
		get
		{
			// Example: 10 fuel/s with 0.2 reserved leaves 8 for thrust and 2 for the generator;
			// without a generator all of it goes to thrust.
			return this.MaxFuelPerSec * ((this.Generator == null) ? 1f : (1f - (float)this.Generator.Data.MaxThrustFractionUsed));
		}
	}

	public float MaxFuelForGenerator
	{
		get
		{
			return this.MaxFuelPerSec * ((this.Generator == null) ? 0f : ((float)this.Generator.Data.MaxThrustFractionUsed));
		}
	}

	public float MaxMaterialForThrust
	{
		get
		{
			return this.MaxFuelForThrust / GameConstants.MaterialToFuelRatio;
		}
	}

	public float MaxMaterialForGenerator
	{
		get
		{
			return this.MaxFuelForGenerator / GameConstants.MaterialToFuelRatio;
		}
	}

	public float MaxThrustForThrust
	{
		get
		{
			return this.MaxThrust * ((this.Generator == null) ? 1f : (1f - (float)this.Generator.Data.MaxThrustFractionUsed));
		}
	}

	public float MaxThrustForGenerator
	{
		get
		{
			return this.MaxThrust * ((this.Generator == null) ? 0f : ((float)this.Generator.Data.MaxThrustFractionUsed));
		}
	}

	public List<JetCompressor> Compressors = new List<JetCompressor>();

	public List<JetCombuster> Combusters = new List<JetCombuster>();

	public List<JetIntakeExtension> AuxIntakes = new List<JetIntakeExtension>();

	public JetNode(AllConstruct C, JetController B) : base(C, 1000, B)
    {

    }

	/// <summary>
	/// Resets what feelers refill; BaseThrust, BaseFuelPerSec, Efficiency and MaxThrust are not
	/// cleared here.
	/// </summary>
	public override void PriorToSendingOutFeelers()
	{
		this.Compressors.Clear();
		this.Combusters.Clear();
		this.AuxIntakes.Clear();
		this.OutputComponent = null;
		this.Exhaust = null;
		this.Intake = null;
		this.Generator = null;
		this.MaxFuelPerSec = 0f;
		this.Compression = 0f;
		this.Combustion = 0f;
	}

	public override void AfterSendingOutFeelers()
	{
        // A jet without combusters has no output component and no fuel use, and its controller is
        // given zero thrust.
        if(Combusters.Count == 0)
        {
            OutputComponent = null;
            MaxFuelPerSec = 0;
            GoverningBlock.AfterSendingOutFeelers(0);
            return;
        }

        foreach(JetComponent jetComponent in Combusters)
        {
            jetComponent.ChunkStuff.SetMeshAdditionalLocalRotation(Quaternion.identity);
        }

        // Thrust leaves through the exhaust when there is one, otherwise through the last
        // combuster registered.
        OutputComponent = Exhaust ?? (JetComponent)Combusters[Combusters.Count - 1];

        if (null != GoverningBlock)
            GoverningBlock.SetLastMeshYawPitch(false);

        BaseThrust = CustomJetConstants.CombusterThrust;
        BaseFuelPerSec = CustomJetConstants.CombusterFuelPerSec;

        float combusterToAddonRatio = CustomJetConstants.AddonEfficiency;

        // The small version swaps in its own base thrust, fuel rate and addon ratio.
        if(GoverningBlock.IsSmallVersion == true)
        {
            BaseThrust = CustomJetConstants.SmallCombusterThrust;
            BaseFuelPerSec = CustomJetConstants.SmallCombusterFuelPerSec;

            combusterToAddonRatio = CustomJetConstants.SmallAddonEfficiency; 
        }
        // Each combuster adds 1 plus its addons weighted by the ratio: with a ratio of 0.5, a
        // combuster with two aux combusters and no injectors adds 2 to Combustion and twice
        // BaseFuelPerSec to fuel.
        foreach(JetCombuster jetCombuster in Combusters)
        {
            Combustion += 1;
            Combustion += jetCombuster.AuxCombusters * combusterToAddonRatio;
            Combustion += jetCombuster.FuelInjectors * combusterToAddonRatio * CustomJetConstants.InjectorThrustFactor;
            MaxFuelPerSec += BaseFuelPerSec;
            MaxFuelPerSec += BaseFuelPerSec * jetCombuster.AuxCombusters * combusterToAddonRatio;
            MaxFuelPerSec += BaseFuelPerSec * jetCombuster.FuelInjectors * combusterToAddonRatio * CustomJetConstants.InjectorFuelFactor;
        }

        foreach(JetCompressor jetCompressor in Compressors)
        {
            // Each compressor counts 1 plus its aux compressors weighted by the same ratio.
            Compression += 1 + jetCompressor.AuxCompressors * combusterToAddonRatio;
        }

        UpdateMaxThrust();
        GoverningBlock.AfterSendingOutFeelers(MaxThrust);
    }

	public float GetAuxIntakeBonusEfficiency()
	{
		float bonus = 0f;
		foreach (JetIntakeExtension intakeExtension in this.AuxIntakes)
		{
			bonus += intakeExtension.ClearanceFraction * CustomJetConstants.IntakeAddonEfficiencyBonus;
		}
		return bonus;
	}

	public float GetExhaustBonusEfficiency()
	{
		return (this.Exhaust == null) ? 0f : CustomJetConstants.ExhaustEfficiencyBonus;
	}

	public float GetIntakeEfficiencyFactor()
	{
		if (this.Intake != null)
		{
			return this.Intake.ClearanceFactor;
		}
		return CustomJetConstants.NoIntakeEfficiency;
	}

	private void UpdateEfficiency()
	{
		// Multiplies the intake factor by one plus each bonus: compression relative to combustion,
		// aux intake clearance, and the fixed exhaust bonus.
		this.Efficiency = this.GetIntakeEfficiencyFactor() * (1f + CustomJetConstants.GetCompressionEfficiency(this.Compression, this.Combustion)) * (1f + this.GetAuxIntakeBonusEfficiency()) * (1f + this.GetExhaustBonusEfficiency());
	}

	/// <summary>
	/// Public so MaxThrust can be recomputed from the current counts without a new feeler pass.
	/// </summary>
	public void UpdateMaxThrust()
	{
		this.UpdateEfficiency();
		this.MaxThrust = this.Efficiency * this.BaseThrust * this.Combustion;
	}
}
