/*
 * Shows a laser cavity line block's part of the laser system in its hover tip. FeelerFlowDown
 * stores the coupler and beam handed over by a passing feeler. AppendToolTip later reads that
 * stored beam and adds an energy bar and rows of beam figures after the base tip content. Until a
 * feeler has reached the piece, Beam is null and only the base tip is shown.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation;
using SeltaVel.Ui.Tips;
using SeltaVel.Ftd.Factories;

public class LaserCavitylinePiece : LaserComponent
{
	protected override int ConnectionType
	{
		get
		{
			return 2;
		}
	}

	/// <summary>
	/// Set only in FeelerFlowDown, together with Beam; both stay null until a feeler pass has
	/// reached this piece.
	/// </summary>
	public LaserCoupler Coupler { get; private set; }

	public BeamInfo Beam { get; private set; }

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		// Pixel width shared by every segment added below.
		int width = 400;
		if (this.Beam != null)
		{
			// Beams with no capacity get no bar, which also keeps the fill ratio from dividing by
			// a zero MaxEnergy.
			if (this.Beam.MaxEnergy > 0f)
			{
				// Example: Energy 150 of MaxEnergy 600 fills the bar to 0.25.
				float fillRatio = this.Beam.Energy / this.Beam.MaxEnergy;
				string text = LaserCavitylinePiece._locFile.Format("Tip_BeamEnergy", "Beam energy: {0}/{1}", new object[]
				{
					Rounding.R0(this.Beam.Energy).ToString(),
					Rounding.R0(this.Beam.MaxEnergy).ToString()
				});
				tip.Add(Position.Middle, new ProTipSegment_BarWithTextOnIt(width, text, fillRatio, true));
			}
			tip.Add(Position.Middle, new ProTipSegment_Text(width, LaserCavitylinePiece._locFile.Format("Tip_QShotsDam", "Q switches: <<{0}>> ({1} shots/sec, {2} damage/energy)", new object[]
			{
				this.Beam.QSwitches,
				this.Beam.ShotsPerSec,
				this.Beam.DamagePerEnergy
			})));
			if (this.Beam.MaxEnergy > 0f)
			{
				// Called before the per-second figures below are read.
				this.Beam.CalculateEnergyAvailable();
				// Recharge is pumping volume times 24 per cubic metre, so 5 cubic metres show 120.
				tip.Add(Position.Middle, new ProTipSegment_Text(width, LaserCavitylinePiece._locFile.Format("Tip_EnergyRecharge", "Energy recharge/sec: <<{0}>>", new object[]
				{
					this.Beam.CubicMetresOfPumping * LaserConstants.EnergyPumpRatePerCubicMeter
				})));
				tip.Add(Position.Middle, new ProTipSegment_Text(width, LaserCavitylinePiece._locFile.Format("Tip_PowerUse", "Power use: <<{0}>>", new object[]
				{
					this.Beam.PowerPerSec
				})));
				tip.Add(Position.Middle, new ProTipSegment_Text(width, LaserCavitylinePiece._locFile.Format("Tip_SustainedDam", "Sustained damage/sec: <<{0}>>", new object[]
				{
					this.Beam.DamagePerSec
				})));
				// Per-shot energy is the per-second availability split across shots; 300 per
				// second at 3 shots per second shows 100.
				tip.Add(Position.Middle, new ProTipSegment_Text(width, LaserCavitylinePiece._locFile.Format("Tip_CavityEnergy", "Cavity energy used per shot: <<{0}>>", new object[]
				{
					Rounding.R0(this.Beam.EnergyAvailablePerSecond / (float)this.Beam.ShotsPerSec)
				})));
				// The per-second fraction is turned into a percent and split across shots; 0.06 at
				// 3 shots per second shows 2%.
				tip.Add(Position.Middle, new ProTipSegment_Text(width, LaserCavitylinePiece._locFile.Format("Tip_CavityEnergyPercent", "Cavity energy % used per shot: <<{0}%>>", new object[]
				{
					Rounding.R2(100f * this.Beam.EnergyFractionPerSec / (float)this.Beam.ShotsPerSec)
				})));
				tip.Add(Position.Middle, new ProTipSegment_Text(width, LaserCavitylinePiece._locFile.Format("Tip_Destabilizers", "Destabilizers: <<{0}>>", new object[]
				{
					this.Beam.Destabilisers
				})));
			}
			// Doublers are listed for any beam, even one with zero MaxEnergy.
			tip.Add(Position.Middle, new ProTipSegment_Text(width, LaserCavitylinePiece._locFile.Format("Tip_FreqDoublers", "Frequency doublers: <<{0}>>", new object[]
			{
				this.Beam.FrequencyDoublers
			})));
		}
	}

	public override void FeelerFlowDown(LaserFeeler feeler)
	{
		// Overwritten on each pass, so the tip always shows the coupler and beam from the latest
		// pass.
		this.Coupler = feeler.CurrentCoupler;
		this.Beam = feeler.CurrentBeam;
	}

	/// <summary>
	/// Localisation file that supplies every tip string above, with the English defaults given
	/// inline.
	/// </summary>
	public static ILocFile _locFile = Loc.GetFile("Laser_CavityLinePiece");
}
