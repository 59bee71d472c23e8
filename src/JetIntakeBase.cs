/*
 * Base for jet intakes: each registers with its node when a feeler passes, and turns the clearance
 * fraction set by CheckClearance into an efficiency factor.
 */
using UnityEngine;

public abstract class JetIntakeBase : JetComponent
{
	protected abstract float MaxEfficiencyBoost { get; }

	public abstract void CheckClearance();

	protected override int ConnectionType
	{
		get
		{
			return 0;
		}
	}

	public override void FeelerFlowDown(JetFeeler feeler)
	{
		this.Node.AddIntake(this);
	}

    protected float ClearanceFraction { get; set; }

    public float ClearanceFactor
	{
		get
		{
			// Fraction 0 gives NoIntakeEfficiency; fraction 1 adds the full MaxEfficiencyBoost.
			return CustomJetConstants.NoIntakeEfficiency + this.MaxEfficiencyBoost * this.ClearanceFraction;
		}
	}
}
